/*
 * Hosts a tick chart that keeps every tick in allTickData but draws only the newest ticks that fit
 * the plot width. Each background render measures the divider line, recomputes the two area
 * heights, selects the visible ticks with CalScreenData and derives a price range centred on the
 * reference price. All of this is written into a TickLineValue shared with the tick line layer,
 * and the crosshair layer and arrow keys read the same visible list. Up and down change the pixels
 * per tick, the divider can be dragged between the price and volume areas, and corner buttons and
 * Enter/Escape go to the host as string codes through uInfoEvent.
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

namespace WpfPicture.Tick
{
	/// <summary>
	/// 闪电图控件：背景层画坐标和分隔线，TickPictureCanvas画线，最上层画十字光标；右边可显示五档报价
	/// </summary>
	public class TickCanvas : FivePicCanvas
	{
		public event UserControlInfoEvent.UserControlInfoHandler uInfoEvent;

		private TickLineValue self_Value = new TickLineValue();
		/// <summary>
		/// Holds the full history; self_Value.drawTickData is only the visible tail, rebuilt in
		/// DrawBack.
		/// </summary>
		private List<TickData> allTickData = new List<TickData>();	//全部逐笔数据
		private PicLayer backLayer;
		private TickPictureCanvas tickPic;
		private PicLayer cursorLayer;

		private string formButton = "1";
		private string yueName = "";
		private int dotLen = 2;
		private int comUnit = 1;
		/// <summary>
		/// The right margin of the plot inside picGrid; the crosshair hit test and the horizontal
		/// cursor line stop here.
		/// </summary>
		private double picRightWidth = 10;
		/// <summary>
		/// The side length in pixels of each corner button, also passed to
		/// ZdFunction.DrawWindowsColseItem.
		/// </summary>
		private int closeSize = 10;

		private bool pDrawTenCursor = false;
		private bool cursorSee = false;
		private Point cursorPoint;
		private TickData cursorData = null;
		/// <summary>
		/// Holds an index into drawTickData; -1 means no cursor.
		/// </summary>
		private int cursorIndex = -1;

		private Color canvasFontColor = Colors.White;
		private double canvasFontSize = 12;
		private double perPicTxtSize = 12;
		private Color gridLineColor = Colors.DarkRed;
		private Color upColor = Colors.Red;
		private Color downColor = Colors.Lime;
		private Color yesterDayColor = Colors.White;
		private Color cursorColor = Colors.White;
		private Color tenCursorColor = Colors.White;
		private Color cursorRectColor = Colors.Navy;
		private Color selectedDataColor = Colors.White;
		private Color selectDataRectColor = Colors.Black;

		public TickCanvas()
		{
			Focusable = true;
			Background = Brushes.Black;
			// Starting zoom of 3 pixels per tick, inside PicZoom's range of 1 to 10.
			self_Value.picWidth = 3;
			backLayer = new PicLayer(DrawBack);
			tickPic = new TickPictureCanvas(self_Value);
			cursorLayer = new PicLayer(DrawTenCursor);
			picGrid.Children.Add(backLayer);
			picGrid.Children.Add(tickPic);
			picGrid.Children.Add(cursorLayer);
			// A repaint is enough on resize, because DrawBack reads picGrid's width on every
			// render.
			picGrid.SizeChanged += delegate { RePaint(); };
		}

		#region 属性
		public string FormButton { set { formButton = value; RePaint(); } }
		public Color DrawBackColor { set { Background = new SolidColorBrush(value); } }
		public string YueName { set { yueName = value; } }
		public int DotLen { set { dotLen = value; } }
		public int ComUnit { set { comUnit = value; } }
		public bool PDrawTenCursor
		{
			set
			{
				pDrawTenCursor = value;
				if (!value)
					cursorSee = false;
				cursorLayer.InvalidateVisual();
			}
		}
		public Color CanvasFontColor { set { canvasFontColor = value; } }
		public Color TimeFontColor { set { self_Value.timeColor = value; } }
		public string FontFamilyName { set { self_Value.timeFontName = value; } }
		public double CanvasFontSize { set { canvasFontSize = value; self_Value.timeFontSize = value; } }
		public double PerPicTxtSize { set { perPicTxtSize = value; } }
		public Color TickLineColor { set { self_Value.tickLineColor = value; } }
		public Color PerLineColor { set { self_Value.perLineColor = value; } }
		public Color TradeColor { set { self_Value.tickVolColor = value; } }
		public Color UpdateColor { set { upColor = value; } }
		public Color DownColor { set { downColor = value; } }
		public Color YesterDayPrice { set { yesterDayColor = value; } }
		public Color GridLineColor { set { gridLineColor = value; } }
		public Color CursorColor { set { cursorColor = value; } }
		public Color TenCursorColor { set { tenCursorColor = value; } }
		public Color CursorRectRectColor { set { cursorRectColor = value; } }
		public Color SelectedDataColor { set { selectedDataColor = value; } }
		public Color SelectDataRectColor { set { selectDataRectColor = value; } }
		#endregion

		#region 数据
		//初始化时按时间顺序加入，InitOverData后才画
		public void InitTickData(TickData data)
		{
			allTickData.Add(data);
		}

		public void AddTickData(TickData data)
		{
			// The repaint reruns DrawBack, so the visible window moves to include the new tick.
			allTickData.Add(data);
			RePaint();
		}

		public void InitOverData(bool begin)
		{
			// Drawing stays off until this is called with true.
			self_Value.beginDraw = begin;
			RePaint();
		}

		public void ClearPic()
		{
			self_Value.beginDraw = false;
			allTickData.Clear();
			self_Value.drawTickData.Clear();
			cursorSee = false;
			cursorData = null;
			cursorIndex = -1;
			RePaint();
		}

		/// <summary>
		/// 缩放：每笔占的像素，1到10
		/// </summary>
		public void PicZoom(int width)
		{
			// Clamped to the range 1 to 10; for example, 12 becomes 10 and 0 becomes 1.
			self_Value.picWidth = Math.Max(1, Math.Min(10, width));
			RePaint();
		}

		public void RePaint()
		{
			backLayer.InvalidateVisual();
			tickPic.InvalidateVisual();
			cursorLayer.InvalidateVisual();
		}

		/// <summary>
		/// 取屏幕放得下的最后几笔，算价格和成交量的范围；价格以参考价为中间
		/// </summary>
		private void CalScreenData(double plotWidth)
		{
			// The number of ticks that fit, at least 1; for example, 300 pixels at 3 per tick
			// shows the last 100 ticks.
			int count = Math.Max(1, (int)(plotWidth / self_Value.picWidth));
			List<TickData> l = allTickData.Skip(Math.Max(0, allTickData.Count - count)).ToList();
			self_Value.drawTickData = l;
			if (l.Count == 0)
				return;
			// The reference price is taken from the newest visible tick.
			double yesPrice = l[l.Count - 1].yesDayPrice;
			// The range is symmetric around the reference price and uses the largest distance from
			// it; for example, reference 100 with prices from 98 to 103 gives a range of 97 to
			// 103.
			double maxLen = l.Max(p => Math.Abs(p.newPrice - yesPrice));
			if (maxLen == 0)
			{
				// When every price equals the reference, the half range falls back to 1% of it, or
				// to 1 when the reference is 0, so the range never collapses to zero.
				maxLen = yesPrice == 0 ? 1 : Math.Abs(yesPrice) / 100;
			}
			self_Value.tickMaxValue = yesPrice + maxLen;
			self_Value.tickMinValue = yesPrice - maxLen;
			// The volume maximum is at least 1.
			self_Value.volMaxValue = Math.Max(1, l.Max(p => p.tradeVol));
		}
		#endregion

		#region 画背景
		private void DrawBack(DrawingContext dc)
		{
			double width = picGrid.ActualWidth;
			double height = ActualHeight;
			// Nothing is drawn until the control has a size.
			if (height == 0 || width == 0)
				return;
			Pen gridPen = new Pen(new SolidColorBrush(gridLineColor), 1);
			Typeface face = new Typeface(self_Value.timeFontName);
			Brush fontBrush = new SolidColorBrush(canvasFontColor);
			double left = self_Value.picLeftWidth;
			double right = width - picRightWidth;
			double timeBottom = height - self_Value.timeHeight;

			ZdFunction.DrawWindowsColseItem(this, dc, formButton, gridLineColor, width, closeSize);
			dc.DrawText(new FormattedText(yueName, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, perPicTxtSize, fontBrush), new Point(2, 1));

			// 分隔线第一次放在三分之二高处，拖动后两区高度为负时复位
			LineObject line = self_Value.lineObject;
			// An infinite Y from the line is treated the same as a line that was never placed.
			if (!line.b_draw || double.IsInfinity(line.GetYValue()))
			{
				line.First = new Point(0, height * 2 / 3);
				line.Second = new Point(width, height * 2 / 3);
				line.b_draw = true;
			}
			// The right end follows the current width, so the line spans the whole chart after a
			// resize.
			line.Second.X = width;
			// The price area lies between the header text and the divider, and the volume area
			// between the divider's caption and the time axis. For example, height 300, a time
			// axis of 20 and the divider at 200 give a volume area of 80 minus the caption height.
			self_Value.tickHeight = line.GetYValue() - self_Value.picTopHeight - self_Value.perPicTxtHeight;
			self_Value.volHeight = timeBottom - line.GetYValue() - self_Value.perPicTxtHeight;
			if (self_Value.tickHeight <= 0 || self_Value.volHeight <= 0)
			{
				line.SetYValue(height * 2 / 3);
				self_Value.tickHeight = line.GetYValue() - self_Value.picTopHeight - self_Value.perPicTxtHeight;
				self_Value.volHeight = timeBottom - line.GetYValue() - self_Value.perPicTxtHeight;
			}

			dc.DrawRectangle(null, gridPen, new Rect(0, 0, width, height));
			dc.DrawLine(gridPen, new Point(0, self_Value.picTopHeight), new Point(width, self_Value.picTopHeight));
			dc.DrawLine(gridPen, new Point(0, timeBottom), new Point(width, timeBottom));
			dc.DrawLine(gridPen, new Point(left, self_Value.picTopHeight), new Point(left, timeBottom));
			line.DrawPaint(dc, gridPen);
			dc.DrawText(new FormattedText("成交量", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, perPicTxtSize, new SolidColorBrush(self_Value.tickVolColor)),
				new Point(left + 2, line.GetYValue() + 2));

			// The frame and captions are drawn even before the data is ready; the tick window and
			// price range are only computed once drawing is enabled.
			if (!self_Value.beginDraw)
				return;
			// The plot width between the axes decides how many ticks are shown.
			CalScreenData(right - left);
			if (self_Value.drawTickData.Count == 0 || self_Value.tickHeight <= 0)
				return;

			// 价格横线4格，中间为参考价
			double top = self_Value.picTopHeight + self_Value.perPicTxtHeight;
			// Five levels are drawn for i from 0 to 4. With a range of 97 to 103 the step is 1.5,
			// giving 103, 101.5, 100, 98.5 and 97, so the middle line is the reference price.
			double step = (self_Value.tickMaxValue - self_Value.tickMinValue) / 4;
			Pen dashPen = new Pen(gridPen.Brush, 0.5);
			dashPen.DashStyle = DashStyles.Dash;
			for (int i = 0; i <= 4; i++)
			{
				double y = top + self_Value.tickHeight * i / 4;
				dc.DrawLine(dashPen, new Point(left, y), new Point(right, y));
				// The top two labels use the up colour, the middle one the reference colour, and
				// the bottom two the down colour.
				Color c = i < 2 ? upColor : (i == 2 ? yesterDayColor : downColor);
				double price = ZdFunction.getPictureLineValue(comUnit, self_Value.tickMaxValue - step * i, dotLen);
				FormattedText txt = new FormattedText(price.ToString("f" + dotLen), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, canvasFontSize, new SolidColorBrush(c));
				dc.DrawText(txt, new Point(Math.Max(0, left - txt.Width - 2), y - txt.Height / 2));
			}
			FormattedText volTxt = new FormattedText(self_Value.volMaxValue.ToString("f0"), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, canvasFontSize, new SolidColorBrush(self_Value.tickVolColor));
			// The maximum volume is printed just below the divider, beside the top of the volume
			// area.
			dc.DrawText(volTxt, new Point(Math.Max(0, left - volTxt.Width - 2), line.GetYValue() + self_Value.perPicTxtHeight - volTxt.Height / 2));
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
		/// 宿主窗口转来的按键：up、down缩放，left、right移动光标
		/// </summary>
		public void KeyPress(string key)
		{
			if (key == "up")
			{
				// The cast drops any fraction, and PicZoom clamps the result, so pressing up at 10
				// keeps 10.
				PicZoom((int)self_Value.picWidth + 1);
				return;
			}
			if (key == "down")
			{
				PicZoom((int)self_Value.picWidth - 1);
				return;
			}
			// The cursor keys work on the visible ticks from the last DrawBack.
			List<TickData> l = self_Value.drawTickData;
			if (l.Count == 0)
				return;
			if (key == "left")
				cursorIndex = cursorIndex <= 0 || cursorIndex >= l.Count ? l.Count - 1 : cursorIndex - 1;
			else if (key == "right")
				cursorIndex = (cursorIndex < 0 || cursorIndex >= l.Count - 1) ? 0 : cursorIndex + 1;
			else
				return;
			cursorData = l[cursorIndex];
			// X snaps to the tick's column, and Y is the tick's stored newPriceY.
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
			else if (e.Key == Key.Up)
				KeyPress("up");
			else if (e.Key == Key.Down)
				KeyPress("down");
			else if (e.Key == Key.Left)
				KeyPress("left");
			else if (e.Key == Key.Right)
				KeyPress("right");
		}

		/// <summary>
		/// 右上角按钮，与MinutePicBack.CloseWindows一样：第i个按钮对应formButton中第i个1，
		/// 位置0到4依次返回1、2、7、3、4
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// Taking focus lets the arrow, Enter and Escape keys reach OnKeyDown.
			Focus();
			Point p = e.GetPosition(this);
			int[] codes = { 1, 2, 7, 3, 4 };
			// Buttons are laid out right to left from the top-right corner; each enabled position
			// takes closeSize+2 pixels and disabled ones take none. For example, with formButton
			// "10011", position 0 (code 1) is rightmost, then position 3 (code 3), then position 4
			// (code 4).
			double x = picGrid.ActualWidth - closeSize - 2;
			for (int i = 0; i < formButton.Length && i < codes.Length; i++)
			{
				if (formButton.Substring(i, 1) != "1")
					continue;
				if (p.X > x && p.X < x + closeSize && p.Y > 2 && p.Y < 2 + closeSize)
				{
					SendInfo(codes[i].ToString());
					return;
				}
				x -= closeSize + 2;
			}
			// A click that misses every button may pick up the divider line for dragging.
			if (self_Value.lineObject.SelectPoint(p))
			{
				self_Value.lineObject.Selected = true;
			}
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (self_Value.lineObject.Selected)
			{
				// The release position becomes the divider's final Y; DrawBack moves it back to
				// two thirds if that leaves either area with no height.
				self_Value.lineObject.SetYValue(e.GetPosition(this).Y);
				self_Value.lineObject.Selected = false;
				RePaint();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Point p = e.GetPosition(this);
			// While the divider is being dragged or hovered, the crosshair is not updated.
			if (self_Value.lineObject.Selected || self_Value.lineObject.SelectPoint(p))
			{
				Cursor = Cursors.SizeNS;
				if (self_Value.lineObject.Selected && e.LeftButton == MouseButtonState.Pressed)
				{
					self_Value.lineObject.SetYValue(p.Y);
					RePaint();
				}
				return;
			}
			Cursor = Cursors.Arrow;
			List<TickData> l = self_Value.drawTickData;
			if (!pDrawTenCursor || !self_Value.beginDraw)
				return;
			// Outside the plot between the axes, the cursor is hidden.
			if (l.Count == 0 || p.X < self_Value.picLeftWidth || p.X > picGrid.ActualWidth - picRightWidth)
			{
				cursorSee = false;
			}
			else
			{
				// For example, a left axis at 60, 3 pixels per tick and X 90 give index 10;
				// indexes past the last visible tick are capped at it.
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
		/// 十字光标：十字线、左边价格提示、左上角所选一笔
		/// </summary>
		private void DrawTenCursor(DrawingContext dc)
		{
			if (!pDrawTenCursor || !cursorSee || cursorData == null)
				return;
			// The vertical line runs from below the header text to the time axis, and the
			// horizontal line runs between the axes.
			double top = self_Value.picTopHeight + self_Value.perPicTxtHeight;
			double left = self_Value.picLeftWidth;
			Pen pen = new Pen(new SolidColorBrush(tenCursorColor), 1);
			dc.DrawLine(pen, new Point(cursorPoint.X, top), new Point(cursorPoint.X, ActualHeight - self_Value.timeHeight));
			dc.DrawLine(pen, new Point(left, cursorPoint.Y), new Point(picGrid.ActualWidth - picRightWidth, cursorPoint.Y));

			Typeface face = new Typeface(self_Value.timeFontName);
			if (cursorPoint.Y >= top && cursorPoint.Y <= top + self_Value.tickHeight && self_Value.tickHeight > 0)
			{
				// A linear mapping with tickMaxValue at the top; for example, top 38, tickHeight
				// 120, a range of 97 to 103 and Y 68 give 103 - 30/120*6 = 101.5.
				double price = self_Value.tickMaxValue - (cursorPoint.Y - top) / self_Value.tickHeight * (self_Value.tickMaxValue - self_Value.tickMinValue);
				FormattedText priceTxt = new FormattedText(ZdFunction.getPictureLineValue(comUnit, price, dotLen).ToString("f" + dotLen),
					CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, canvasFontSize, new SolidColorBrush(cursorColor));
				// The label box sits left of the plot and is clamped at x 0.
				Rect r = new Rect(Math.Max(0, left - priceTxt.Width - 4), cursorPoint.Y - priceTxt.Height / 2, priceTxt.Width + 4, priceTxt.Height);
				dc.DrawRectangle(new SolidColorBrush(cursorRectColor), null, r);
				dc.DrawText(priceTxt, new Point(r.X + 2, r.Y));
			}

			// Unlike the minute chart, every tick shows its price and volume.
			string info = "时间 " + cursorData.dateTime + "\n价格 " + ZdFunction.getPictureLineValue(comUnit, cursorData.newPrice, dotLen).ToString("f" + dotLen)
				+ "\n成交量 " + cursorData.tradeVol.ToString("f0");
			FormattedText infoTxt = new FormattedText(info, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, face, canvasFontSize, new SolidColorBrush(selectedDataColor));
			Rect infoRect = new Rect(left + 2, top + 2, infoTxt.Width + 6, infoTxt.Height + 4);
			dc.DrawRectangle(new SolidColorBrush(selectDataRectColor), pen, infoRect);
			dc.DrawText(infoTxt, new Point(infoRect.X + 3, infoRect.Y + 2));
		}
		#endregion
	}
}
