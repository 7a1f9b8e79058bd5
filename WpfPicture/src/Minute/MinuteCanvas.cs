/*
 * Hosts an intraday minute chart. A MinuteLineValue holds the minute list, the stop-trading times
 * and the layout, and it is shared with the background and line layers stacked in picGrid. A third
 * layer draws the crosshair from this class's own cursor fields. Callers feed data with
 * InitMinuteData or InsertMinuteData and then call InitOverData, which fills average prices, the
 * previous close and the day count before enabling drawing. After that, AddMinuteData and
 * ModifyLastData keep the newest minute live. Mouse and key input move the crosshair over the
 * visible list that skips stop-trading periods, and button clicks and Enter/Escape go to the host
 * as string codes through uInfoEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.Minute
{
	/// <summary>
	/// 分时图控件：MinutePicBack画背景，MinutePic画线，最上层画十字光标；右边可显示五档报价
	/// </summary>
	public class MinuteCanvas : FivePicCanvas
	{
		/// <summary>
		/// Raised by SendInfo with a code string: "5" for Enter, "6" for Escape, "15" when the
		/// background returns -1 for a click, and otherwise the button code returned by the
		/// background.
		/// </summary>
		public event UserControlInfoEvent.UserControlInfoHandler uInfoEvent;

		/// <summary>
		/// The single data object handed to both picBack and pic, so any change made here is seen
		/// by both layers on their next repaint.
		/// </summary>
		private MinuteLineValue self_Value = new MinuteLineValue();
		private MinutePicBack picBack;
		private MinutePic pic;
		private PicLayer cursorLayer;

		private bool pDrawTenCursor = false;	//是否显示十字光标
		private bool cursorSee = false;			//光标是否在图上
		private Point cursorPoint;				//光标位置
		private MinuteData cursorData = null;	//光标所在的数据
		/// <summary>
		/// Holds an index into the list from DrawnData, not into allDrawData; -1 means no cursor
		/// yet, which the arrow keys treat as a starting point for wrapping.
		/// </summary>
		private int cursorIndex = -1;			//光标所在的数据序号(按键移动用)

		private Color cursorColor = Colors.White;			//光标提示文字
		private Color tenCursorColor = Colors.White;		//十字线
		private Color tenCursorRectColor = Colors.Navy;		//光标提示框
		private Color selectedDataColor = Colors.White;		//选中数据文字
		private Color selectDataRectColor = Colors.Black;	//选中数据背景

		public MinuteCanvas()
		{
			Focusable = true;
			Background = Brushes.Black;
			picBack = new MinutePicBack(self_Value);
			pic = new MinutePic(self_Value);
			// The cursor layer gets DrawTenCursor as its drawing callback and is added last, so it
			// sits above the background and line layers.
			cursorLayer = new PicLayer(DrawTenCursor);
			picGrid.Children.Add(picBack);
			picGrid.Children.Add(pic);
			picGrid.Children.Add(cursorLayer);
			// 图的宽度不含五档报价面板
			picGrid.SizeChanged += delegate
			{
				// The width is stored before repainting because the crosshair hit test and its
				// right edge use minutePicWidth.
				self_Value.minutePicWidth = picGrid.ActualWidth;
				RePaint();
			};
		}

		#region 属性
		public string FormButton { set { self_Value.formButton = value; RePaint(); } }
		public Color BackBrushColor { set { Background = new SolidColorBrush(value); } }
		/// <summary>
		/// Keeps marketDotLen as the matching numeric format string used for all price text; for
		/// example, 3 gives "f3".
		/// </summary>
		public int DotLen { set { self_Value.dotLen = value; self_Value.marketDotLen = "f" + value; } }
		public int ComUnit { set { self_Value.comUnit = value; } }
		public string YueName { set { self_Value.heYueName = value; } }
		public DateTime TradeBeginTime { get { return self_Value.marketBeginTime; } set { self_Value.marketBeginTime = value; } }
		public DateTime TradeEndTime { set { self_Value.marketEndTime = value; } }

		/// <summary>
		/// 显示的天数，比现有数据少时去掉最早的几天
		/// </summary>
		public int DrawDayNum
		{
			set
			{
				// Values below 1 are ignored. The loop only removes data, so asking for more days
				// than are loaded keeps every row but still records the larger count.
				if (value < 1)
					return;
				// For example, with dayNum 1 to 3 loaded and value 2, DayCount is 3, so every row
				// with dayNum 3 is removed; DayCount then becomes 2 and the loop stops.
				while (DayCount() > value)
				{
					RemoveFirstDay();
				}
				self_Value.drawDataDay = value;
				RePaint();
			}
		}

		//最新一分钟的数据
		public MinuteData LastData { get { return self_Value.drawLastData; } }

		//屏幕上第一个数据(最早)，往前翻页用
		public MinuteData ScreenFirstData
		{
			get { return self_Value.allDrawData.Count > 0 ? self_Value.allDrawData[0] : null; }
		}

		public bool PDrawTenCursor
		{
			set
			{
				pDrawTenCursor = value;
				// Turning the crosshair off also hides it, so after it is turned back on nothing
				// shows until the mouse or a key moves it.
				if (!value)
					cursorSee = false;
				cursorLayer.InvalidateVisual();
			}
		}

		public Color TopTxtFontColor { set { self_Value.picTopTxtFontColor = value; } }
		public Color TimeFontColor { set { self_Value.timeTxtFontColor = value; } }
		public string FontFamilyName
		{
			set
			{
				self_Value.picTopTxtFontName = value;
				self_Value.perPicTopFontName = value;
				self_Value.picGridFontName = value;
				self_Value.timeTxtFontName = value;
			}
		}
		public double CanvasFontSize { set { self_Value.timeTxtFontSize = value; } }
		public double PerPicTxtSize { set { self_Value.picTopTxtSize = value; } }
		public Color TickLineColor { set { self_Value.minuteLineColor = value; } }
		public Color PerLineColor { set { self_Value.perLineColor = value; } }
		public Color UpdateColor { set { self_Value.upYesPriceColor = value; } }
		public Color DownColor { set { self_Value.downYesPriceColor = value; } }
		public Color YesterDayColor { set { self_Value.yesterPriceColor = value; } }
		public Color GridLineColor { set { self_Value.backGridColor = value; self_Value.otherdayGapColor = value; } }
		public Color GapLineColor { set { self_Value.gapLineColor = value; } }
		public Color TradeColor { set { self_Value.volLineColor = value; } }
		public Color CursorColor { set { cursorColor = value; } }
		public Color TenCursorColor { set { tenCursorColor = value; } }
		public Color TenCursorRectColor { set { tenCursorRectColor = value; } }
		public Color SelectedDataColor { set { selectedDataColor = value; } }
		public Color SelectDataRectColor { set { selectDataRectColor = value; } }
		#endregion

		#region 数据
		public void ClearPicData()
		{
			// Drawing stays off until InitOverData is called again with true.
			self_Value.beginDraw = false;
			self_Value.allDrawData.Clear();
			self_Value.stopBeginList.Clear();
			self_Value.stopEndList.Clear();
			self_Value.drawLastData = null;
			self_Value.drawDataDay = 1;
			cursorSee = false;
			cursorData = null;
			cursorIndex = -1;
			RePaint();
		}

		/// <summary>
		/// 休市时间，time格式"yyyyMMdd HH:mm:00"；type 1 休市开始，2 休市结束
		/// </summary>
		public void AddStopExchangeTime(string time, int type)
		{
			MinuteTimeDate stop = new MinuteTimeDate();
			stop.DateValue = time;
			if (type == 1)
			{
				self_Value.stopBeginList.Add(stop);
			}
			else if (type == 2)
			{
				self_Value.stopEndList.Add(stop);
			}
		}

		//初始化时按时间顺序加入，InitOverData后才画
		public void InitMinuteData(MinuteData data)
		{
			self_Value.allDrawData.Add(data);
		}

		//往前翻页时加入更早的数据，从后往前逐个插到最前面
		public void InsertMinuteData(MinuteData data)
		{
			// Average prices are not recalculated here; InitOverData does that once paging is
			// done.
			self_Value.allDrawData.Insert(0, data);
		}

		//新的一分钟
		public void AddMinuteData(MinuteData data)
		{
			self_Value.allDrawData.Add(data);
			// Recomputed over the whole list each time, because the new minute changes the running
			// average of its day.
			CalPerPrice();
			self_Value.drawLastData = data;
			RePaint();
		}

		//更新最新一分钟
		public void ModifyLastData(MinuteData data)
		{
			// With no data yet, the update becomes the first minute.
			if (self_Value.allDrawData.Count == 0)
			{
				AddMinuteData(data);
				return;
			}
			self_Value.allDrawData[self_Value.allDrawData.Count - 1] = data;
			CalPerPrice();
			self_Value.drawLastData = data;
			RePaint();
		}

		/// <summary>
		/// 数据加完，算均价、昨收和天数后开始画
		/// </summary>
		public void InitOverData(bool begin)
		{
			List<MinuteData> l = self_Value.allDrawData;
			CalPerPrice();
			// An empty list leaves drawLastData null and keeps the previous yesterdayPrice.
			self_Value.drawLastData = l.Count > 0 ? l[l.Count - 1] : null;
			if (self_Value.drawLastData != null)
			{
				self_Value.yesterdayPrice = self_Value.drawLastData.yesDayPrice;
			}
			// The day count is at least 1, even with no data.
			self_Value.drawDataDay = Math.Max(1, DayCount());
			self_Value.beginDraw = begin;
			RePaint();
		}

		/// <summary>
		/// 均价线：每天从开盘起的成交量加权均价，没有数据的分钟(tradeVol为-1)跳过
		/// </summary>
		private void CalPerPrice()
		{
			// The running sums reset whenever dayNum changes, so the rows of one day must be next
			// to each other. For example, minutes at price 10 with volume 2 and at price 13 with
			// volume 1 give (20+13)/3 = 11 for the second minute. A minute with volume 0 before
			// any volume gets its own newPrice, and skipped -1 rows keep whatever perPrice they
			// already had.
			double sumPrice = 0;
			double sumVol = 0;
			int day = -1;
			foreach (MinuteData d in self_Value.allDrawData)
			{
				if (d.dayNum != day)
				{
					day = d.dayNum;
					sumPrice = 0;
					sumVol = 0;
				}
				if (d.tradeVol == -1)
				{
					continue;
				}
				sumPrice += d.newPrice * d.tradeVol;
				sumVol += d.tradeVol;
				d.perPrice = sumVol > 0 ? sumPrice / sumVol : d.newPrice;
			}
		}

		//dayNum 1为当天，往前每天加1
		private int DayCount()
		{
			// Because dayNum counts back from the current day, the maximum is both the number of
			// loaded days and the number of the earliest day.
			return self_Value.allDrawData.Count == 0 ? 0 : self_Value.allDrawData.Max(p => p.dayNum);
		}

		private void RemoveFirstDay()
		{
			int first = DayCount();
			// Removes every row of the earliest day at once.
			self_Value.allDrawData.RemoveAll(p => p.dayNum == first);
		}

		public void RePaint()
		{
			picBack.InvalidateVisual();
			pic.InvalidateVisual();
			cursorLayer.InvalidateVisual();
		}
		#endregion

		#region 鼠标和键盘
		private void SendInfo(string eventArg)
		{
			if (uInfoEvent != null)
			{
				uInfoEvent(this, new UserControlInfoEvent(eventArg));
			}
		}

		/// <summary>
		/// 宿主窗口转来的按键：left、right移动光标
		/// </summary>
		public void KeyPress(string key)
		{
			List<MinuteData> l = DrawnData();
			if (l.Count == 0)
				return;
			if (key == "left")
			{
				// Left wraps from the first point, or from no cursor, to the last point; with 5
				// points, index 0 goes to 4.
				cursorIndex = cursorIndex <= 0 ? l.Count - 1 : cursorIndex - 1;
			}
			else if (key == "right")
			{
				// Right wraps from the last point, or from no cursor, to index 0.
				cursorIndex = (cursorIndex < 0 || cursorIndex >= l.Count - 1) ? 0 : cursorIndex + 1;
			}
			else
			{
				return;
			}
			cursorData = l[cursorIndex];
			// X snaps to the point's column, and Y comes from the point's stored newPriceY rather
			// than from the mouse.
			cursorPoint = new Point(self_Value.picLeftWidth + cursorIndex * self_Value.picWidth, cursorData.newPriceY);
			cursorSee = true;
			cursorLayer.InvalidateVisual();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Key == Key.Enter)
				SendInfo("5");
			else if (e.Key == Key.Escape)
				SendInfo("6");
			else if (e.Key == Key.Left)
				KeyPress("left");
			else if (e.Key == Key.Right)
				KeyPress("right");
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// Taking focus lets the arrow, Enter and Escape keys reach OnKeyDown; this works
			// because the constructor made the control focusable.
			Focus();
			// The background layer hit-tests the click, and its result picks one of the branches
			// below.
			int code = picBack.CloseWindows(e.GetPosition(picBack));
			if (code == -1)
			{
				SendInfo("15");
				return;
			}
			// 4为少显示一天，最早的一天先去掉
			if (code == 4)
			{
				// With one day or less there is nothing to drop, and no code is sent either.
				if (DayCount() <= 1)
					return;
				RemoveFirstDay();
				// Running InitOverData again recomputes the averages, the previous close and the
				// day count for the remaining rows.
				InitOverData(true);
			}
			SendInfo(code.ToString());
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			// The background layer decides whether the release ended a gap-line drag; only then is
			// a repaint needed.
			if (picBack.SetPicGapLine(e.GetPosition(picBack)))
			{
				RePaint();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The gap line takes priority: while the mouse is over it, the crosshair is not
			// updated.
			if (picBack.SelectPicGapLine(e))
			{
				Cursor = Cursors.SizeNS;
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					RePaint();
				}
				return;
			}
			Cursor = Cursors.Arrow;
			// No crosshair is shown until it is enabled and the data has been finalised.
			if (!pDrawTenCursor || !self_Value.beginDraw)
				return;
			List<MinuteData> l = DrawnData();
			Point p = e.GetPosition(this);
			// picWidth must be positive before it is used as a divisor, and any point outside the
			// plot between the two axes hides the cursor.
			if (l.Count == 0 || self_Value.picWidth <= 0 || p.X < self_Value.picLeftWidth || p.X > self_Value.minutePicWidth - self_Value.picRightWidth)
			{
				cursorSee = false;
			}
			else
			{
				// The column is the offset from the left axis divided by picWidth, rounded and
				// capped at the last point; for example, left 60, picWidth 2 and X 74 give 7. The
				// vertical line snaps to that column while Y follows the mouse.
				cursorIndex = Math.Min(l.Count - 1, (int)Math.Round((p.X - self_Value.picLeftWidth) / self_Value.picWidth));
				cursorData = l[cursorIndex];
				cursorPoint = new Point(self_Value.picLeftWidth + cursorIndex * self_Value.picWidth, p.Y);
				cursorSee = true;
			}
			cursorLayer.InvalidateVisual();
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			cursorSee = false;
			cursorLayer.InvalidateVisual();
		}

		/// <summary>
		/// 画在图上的数据，与MinutePic一样跳过休市时间
		/// </summary>
		private List<MinuteData> DrawnData()
		{
			List<MinuteData> l = new List<MinuteData>();
			// The stop state carries over from row to row: a row matching a stop begin starts
			// skipping, a row matching a stop end resumes, and a row matching both is kept.
			bool isStop = false;
			List<MinuteData> all = self_Value.allDrawData;
			for (int i = 0; i <= all.Count - 2; i++)
			{
				// Times are compared on the text from index 6 onward, and stop entries with an
				// empty DateValue are skipped.
				string t = all[i].dateTime.Substring(6);
				if (self_Value.stopBeginList.Exists(p => p.DateValue != "" && p.DateValue.Substring(6) == t))
					isStop = true;
				if (self_Value.stopEndList.Exists(p => p.DateValue != "" && p.DateValue.Substring(6) == t))
					isStop = false;
				if (!isStop)
					l.Add(all[i]);
			}
			return l;
		}

		/// <summary>
		/// 十字光标：十字线、左边价格提示、左上角所选数据
		/// </summary>
		private void DrawTenCursor(DrawingContext dc)
		{
			if (!pDrawTenCursor || !cursorSee || cursorData == null)
				return;
			// The crosshair runs from below the header text to the top of the time axis, and
			// horizontally between the two axes.
			double top = self_Value.picTopHeight + self_Value.perPicHeight;
			double bottom = ActualHeight - self_Value.timeHeight;
			double left = self_Value.picLeftWidth;
			double right = self_Value.minutePicWidth - self_Value.picRightWidth;
			Pen pen = new Pen(new SolidColorBrush(tenCursorColor), 1);
			dc.DrawLine(pen, new Point(cursorPoint.X, top), new Point(cursorPoint.X, bottom));
			dc.DrawLine(pen, new Point(left, cursorPoint.Y), new Point(right, cursorPoint.Y));

			Typeface face = new Typeface(self_Value.picGridFontName);
			// The price label appears only while Y is inside the price area.
			if (cursorPoint.Y >= top && cursorPoint.Y <= top + self_Value.minuteHeight && self_Value.minuteHeight > 0)
			{
				// Price is interpolated linearly with maxMinutePrice at the top. For example, top
				// 38, minuteHeight 200, a range of 90 to 110 and Y 88 give 110 - 50/200*20 = 105.
				double price = self_Value.maxMinutePrice - (cursorPoint.Y - top) / self_Value.minuteHeight * (self_Value.maxMinutePrice - self_Value.minMinutePrice);
				FormattedText priceTxt = new FormattedText(ZdFunction.getPictureLineValue(self_Value.comUnit, price, self_Value.dotLen).ToString(self_Value.marketDotLen),
					CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, self_Value.timeTxtFontSize, new SolidColorBrush(cursorColor));
				// The label box sits just left of the plot and is clamped to x 0 when the text is
				// wider than the axis.
				Rect r = new Rect(Math.Max(0, left - priceTxt.Width - 4), cursorPoint.Y - priceTxt.Height / 2, priceTxt.Width + 4, priceTxt.Height);
				dc.DrawRectangle(new SolidColorBrush(tenCursorRectColor), null, r);
				dc.DrawText(priceTxt, new Point(r.X + 2, r.Y));
			}

			string info = "时间 " + cursorData.dateTime + "\n价格 " + ZdFunction.getPictureLineValue(self_Value.comUnit, cursorData.newPrice, self_Value.dotLen).ToString(self_Value.marketDotLen)
				+ "\n均价 " + ZdFunction.getPictureLineValue(self_Value.comUnit, cursorData.perPrice, self_Value.dotLen).ToString(self_Value.marketDotLen)
				+ "\n成交量 " + cursorData.tradeVol.ToString("f0");
			// Minutes with volume -1 carry no trade data, so only the time is shown for them.
			if (cursorData.tradeVol == -1)
			{
				info = "时间 " + cursorData.dateTime;
			}
			FormattedText infoTxt = new FormattedText(info, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, self_Value.timeTxtFontSize, new SolidColorBrush(selectedDataColor));
			Rect infoRect = new Rect(left + 2, top + 2, infoTxt.Width + 6, infoTxt.Height + 4);
			// The info box is outlined with the crosshair colour.
			dc.DrawRectangle(new SolidColorBrush(selectDataRectColor), new Pen(pen.Brush, 1), infoRect);
			dc.DrawText(infoTxt, new Point(infoRect.X + 3, infoRect.Y + 2));
		}
		#endregion
	}
}
