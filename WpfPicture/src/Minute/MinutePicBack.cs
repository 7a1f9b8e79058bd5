/*
 * Draws the background of an intraday minute chart on a WPF control and handles mouse hits on its
 * header buttons and on a draggable divider between the price pane and the volume pane. All layout
 * and data come from one MinuteLineValue: OnRender reads sizes, colors, market times, stop
 * intervals and data lists from it and writes derived values back, namely pane heights, pixels per
 * minute and rounded price and volume ranges. The render steps run in a fixed order because later
 * steps read what earlier ones stored. The frame step places the divider and sets the pane
 * heights, the time step sets picWidth, and the price and volume grids then scale to those
 * heights. TimeIsStop checks a time against the stop intervals so the time axis can skip or
 * shorten steps that fall in non-trading periods. Each drawing method catches and logs its own
 * exceptions, so one failed layer does not stop the ones after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfPicture.CommonFunction;
using System.Globalization;
using System.Windows.Input;

namespace WpfPicture.Minute
{
    /// <summary>
    /// Every member works through self_Value, which only the second constructor assigns.
    /// </summary>
    public class MinutePicBack : UserControl
    {
        /// <summary>
        /// Settings and data this control draws from. Rendering also writes derived values into it:
        /// minuteHeight, tradeVolHeight, picWidth, the price range and maxTradeVol.
        /// </summary>
        private MinuteLineValue self_Value;
        /// <summary>
        /// Both geometries are kept as fields and reused across renders. DrawTodayPicBackGrid
        /// clears and rebuilds them each time, and _perGeometry receives its dashed vertical time
        /// lines.
        /// </summary>
        private StreamGeometry _cueGeometry = new StreamGeometry();
        private StreamGeometry _perGeometry = new StreamGeometry();
        /// <summary>
        /// A transparent background, unlike a null one, lets the whole control area receive mouse
        /// hits. This constructor leaves self_Value unassigned.
        /// </summary>
        public MinutePicBack()
        {
            this.Background = Brushes.Transparent;
        }
        public MinutePicBack(MinuteLineValue in_Value)
        {
            this.Background = Brushes.Transparent;

            self_Value = in_Value;

            // Gives the value object a fresh divider line on every construction. DrawTickBackGrid
            // positions it on the first render, when its Y is infinite or b_draw is false.
            self_Value.lineObject = new LineObject();
        }

        /// <summary>
        /// Runs on every WPF render pass. The header buttons are drawn unconditionally; the grid
        /// layers are drawn only once beginDraw is set and the control has height.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                base.OnRender(dc);

                //刷新按钮图
                ZdFunction.DrawWindowsColseItem(this, dc, self_Value.formButton, self_Value.backGridColor, self_Value.minutePicWidth, 10);
                //刷新背景
                if (self_Value.beginDraw == true && this.ActualHeight > 0)
                {
                    // Must run first because it fixes the divider position and stores minuteHeight
                    // and tradeVolHeight. The time, price and volume steps below all read those
                    // values.
                    DrawTickBackGrid(dc);
                }

                if (self_Value.beginDraw == true && this.ActualHeight > 0)
                {
                    // A drawDataDay of 1 draws three-hour time marks for one session. Any other
                    // value draws one column per trading day, with the older days shaded.
                    if (self_Value.drawDataDay == 1)
                    {
                        DrawTodayPicBackGrid(dc);
                    }
                    else
                    {
                        DrawOtherDayPicBackGrid(dc);
                    }
                }

                if (self_Value.beginDraw == true && this.ActualHeight > 0)
                {
                    // Runs after DrawTickBackGrid, so the price grid scales to the freshly stored
                    // minuteHeight and the current divider position.
                    DrawHPriceGird(dc);
                }

                if (self_Value.beginDraw == true && this.ActualHeight > 0)
                {
                    DrawHVolGrid(dc);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a bad value leaves the control partly
                // drawn instead of ending the render pass with an exception.
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|OnRender|" + ex.ToString());
            }
        }

        #region 背景
        //绘制基本内容和背景
        private void DrawTickBackGrid(DrawingContext dc)
        {
            try
            {
                if (this.ActualHeight == 0)
                {
                    return;
                }

                // An infinite Y means the divider has no position yet. Two thirds of the height
                // gives the price pane about twice the room of the volume pane; for example, a
                // height of 300 puts it at 200.
                if (double.IsInfinity(self_Value.lineObject.GetYValue()) == true)
                {
                    self_Value.lineObject.SetYValue(this.ActualHeight * 2 / 3);
                }

                Pen blackPen = new Pen();
                Brush gridBrush = new SolidColorBrush(self_Value.backGridColor);
                blackPen.Brush = gridBrush;
                blackPen.Thickness = 1;
                dc.DrawLine(blackPen, new Point(0, 0), new Point(0, self_Value.minutePicWidth));

                // An empty contract name is replaced inside self_Value itself, so the placeholder
                // persists for later renders. The non-empty test before the title draw therefore
                // always passes.
                if (self_Value.heYueName == null || self_Value.heYueName == "")
                {
                    self_Value.heYueName = "合约名称";
                }

                string days = "";
                // Only a multi-day chart gets the day count appended to its title.
                if (self_Value.drawDataDay > 1)
                {
                    days = " 最近 " + self_Value.drawDataDay.ToString() + " 天";
                }

                if (self_Value.heYueName != "")
                {
                    FontFamily _BlockLabelFont = new FontFamily(self_Value.picTopTxtFontName);
                    Pen _BlockLabelPen = new Pen();
                    _BlockLabelPen.Thickness = 1;
                    SolidColorBrush B_L_B = new SolidColorBrush(self_Value.picTopTxtFontColor);
                    _BlockLabelPen.Brush = B_L_B;

                    FormattedText _pericdTxt = new FormattedText(
                        (self_Value.heYueName + days), CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(_BlockLabelFont.ToString()),
                        self_Value.picTopTxtSize, B_L_B);

                    // The title sits 2 px from the left and 1 px from the top, inside the header
                    // strip above picTopHeight.
                    dc.DrawText(_pericdTxt, new Point(2, 1));
                }

                // Frame: a line under the header strip, followed by the left, bottom and right
                // edges of the control.
                dc.DrawLine(blackPen, new Point(0, self_Value.picTopHeight),
                                        new Point(self_Value.minutePicWidth, self_Value.picTopHeight));
                dc.DrawLine(blackPen, new Point(0, 0),
                                        new Point(0, this.ActualHeight));
                dc.DrawLine(blackPen, new Point(0, this.ActualHeight),
                                        new Point(self_Value.minutePicWidth, this.ActualHeight));
                dc.DrawLine(blackPen, new Point(self_Value.minutePicWidth, this.ActualHeight),
                                        new Point(self_Value.minutePicWidth, 0));


                // Separates the time-label row, timeHeight tall at the bottom, from the two panes.
                dc.DrawLine(blackPen, new Point(0, this.ActualHeight - self_Value.timeHeight),
                                        new Point(self_Value.minutePicWidth, this.ActualHeight - self_Value.timeHeight));

                // These two vertical lines bound the plot area horizontally. The strips left of
                // picLeftWidth and right of the right border hold the price and percent labels
                // that DrawHPriceGird draws.
                dc.DrawLine(blackPen, new Point(self_Value.picLeftWidth, self_Value.picTopHeight),
                                        new Point(self_Value.picLeftWidth, this.ActualHeight - self_Value.timeHeight));

                dc.DrawLine(blackPen, new Point(self_Value.minutePicWidth - self_Value.picRightWidth, self_Value.picTopHeight),
                                        new Point(self_Value.minutePicWidth - self_Value.picRightWidth, this.ActualHeight - self_Value.timeHeight));

                // First render only: place the divider across the full width at two thirds of the
                // height, then mark it as drawn so later renders keep any position the user
                // dragged it to.
                if (self_Value.lineObject.b_draw == false)
                {
                    self_Value.lineObject.First = new Point(0, this.ActualHeight * 2 / 3);
                    self_Value.lineObject.Second = new Point(self_Value.minutePicWidth, this.ActualHeight * 2 / 3);

                    self_Value.lineObject.b_draw = true;
                }

                Pen _LineGap_Pen = new Pen();
                Brush LineGap_Brush = new SolidColorBrush(self_Value.gapLineColor);
                _LineGap_Pen.Brush = LineGap_Brush;
                // The divider is stroked through LineObject.DrawPaint with a pen in gapLineColor
                // at the default thickness.
                self_Value.lineObject.DrawPaint(dc, _LineGap_Pen);

                // Pane heights follow from the divider. The price pane runs from the header to the
                // divider and the volume pane from the divider to the time row, each minus a
                // perPicHeight caption strip. Example: height 300, picTopHeight 20, perPicHeight
                // 15, timeHeight 20 and divider at 200 give 165 and 65.
                double d_minute_height = self_Value.lineObject.GetYValue() - self_Value.picTopHeight - self_Value.perPicHeight;
                double d_trade_vol_height = this.ActualHeight - self_Value.lineObject.GetYValue() - self_Value.timeHeight - self_Value.perPicHeight;
                // If the divider is dragged so near the header or the time row that a pane height
                // goes negative, it snaps back to two thirds of the height. Both heights are then
                // recomputed from the reset line.
                if (d_trade_vol_height < 0 || d_minute_height < 0)
                {
                    self_Value.lineObject.First = new Point(0, this.ActualHeight * 2 / 3);
                    self_Value.lineObject.Second = new Point(self_Value.minutePicWidth, this.ActualHeight * 2 / 3);

                    self_Value.lineObject.b_draw = true;

                    d_minute_height = self_Value.lineObject.GetYValue() - self_Value.picTopHeight - self_Value.perPicHeight;
                    d_trade_vol_height = this.ActualHeight - self_Value.lineObject.GetYValue() - self_Value.timeHeight - self_Value.perPicHeight;
                }

                // Only positive heights are stored; a zero result leaves the previous value in
                // self_Value.
                if (d_minute_height > 0)
                {
                    self_Value.minuteHeight = d_minute_height;
                }
                if (d_trade_vol_height > 0)
                {
                    self_Value.tradeVolHeight = d_trade_vol_height;
                }

                //左上角
                double leftInGridPic = self_Value.picLeftWidth + 2;
                double topInGridPic = self_Value.picTopHeight + 2;

                FontFamily _MaPicTxtFont = new FontFamily(self_Value.perPicTopFontName);

                //时间走势
                Brush Minute_Brush = new SolidColorBrush(self_Value.minuteLineColor);

                // Pane captions use the top-text size. The price pane's two captions share the
                // strip just below the header, with the second placed 4 px after the first one's
                // width.
                FormattedText _MaPicTxt = new FormattedText("分时走势", CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight, new Typeface(_MaPicTxtFont.ToString()), self_Value.picTopTxtSize, Minute_Brush);

                dc.DrawText(_MaPicTxt, new Point(leftInGridPic, topInGridPic));

                //均线
                leftInGridPic = leftInGridPic + _MaPicTxt.Width + 4;

                Brush PerLine_Brush = new SolidColorBrush(self_Value.perLineColor);

                _MaPicTxt = new FormattedText("均线", CultureInfo.InvariantCulture,
                                        FlowDirection.LeftToRight, new Typeface(_MaPicTxtFont.ToString()), self_Value.picTopTxtSize, PerLine_Brush);

                dc.DrawText(_MaPicTxt, new Point(leftInGridPic, topInGridPic));

                // The volume caption goes 2 px below the divider, in the strip that the vertical
                // grid lines leave empty between the divider and bottom2.
                topInGridPic = self_Value.lineObject.GetYValue() + 2;
                leftInGridPic = self_Value.picLeftWidth + 2;

                //成交量
                Brush VolBrush = new SolidColorBrush(self_Value.volLineColor);

                _MaPicTxt = new FormattedText("成交量", CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight, new Typeface(_MaPicTxtFont.ToString()), self_Value.picTopTxtSize, VolBrush);

                dc.DrawText(_MaPicTxt, new Point(leftInGridPic, topInGridPic));
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|DrawTickBackGrid|" + ex.ToString());
            }
        }
        //绘制当天的时间分布
        private void DrawTodayPicBackGrid(DrawingContext dc)
        {
            try
            {
                #region 初始化时间变量
                // i_Hours is the session length in whole hours, rounded up when the end time has
                // minutes, and it starts from the day-of-month difference. Example: 21:00 on the
                // 5th to 15:00 on the 6th is one day apart, so 15 - 21 = -6 gets 24 added, giving
                // 18.
                int i_Hours = 0;

                // A negative day-of-month difference means the session crosses a month end. The
                // span then comes from the full TimeSpan, plus one hour when minutes are left
                // over.
                if (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day < 0)
                {
                    TimeSpan _Tmp = self_Value.marketEndTime.Subtract(self_Value.marketBeginTime).Duration();
                    if (_Tmp.Minutes != 0)
                        i_Hours = _Tmp.Days * 24 + _Tmp.Hours + 1;
                    else
                        i_Hours = (_Tmp.Days * 24 + _Tmp.Hours);
                }
                else if (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day > 1)
                {
                    // More than one day apart: whole days times 24, adjusted by the two clock
                    // hours; minutes are ignored in this case.
                    i_Hours = (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day) * 24 - self_Value.marketBeginTime.Hour
                            + self_Value.marketEndTime.Hour;
                }
                else
                {
                    // Same day or next day: the hour difference, with 24 added when the end hour
                    // is earlier or the end falls on the next day. Example: 09:00 to 15:15 on one
                    // day gives 6, then 7 for the 15 extra minutes.
                    i_Hours = self_Value.marketEndTime.Hour - self_Value.marketBeginTime.Hour;
                    if (i_Hours < 0)
                    {
                        i_Hours += 24;
                    }
                    else if (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day > 0)
                    {
                        i_Hours += 24;
                    }
                    else if (self_Value.marketEndTime.Month - self_Value.marketBeginTime.Month == 1
                            && (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day <= -30))
                    {
                        //9月份是30天，比如9月1,交易到10月1号
                        i_Hours += 24;
                    }

                    if (self_Value.marketEndTime.Minute != 0)
                    {
                        //分钟不为0，横坐标需要加1
                        i_Hours++;
                    }
                }

                // d_Sub_Minutes totals all stop intervals in minutes. stopEndList is read at the
                // same index, so it needs at least as many entries as stopBeginList.
                int d_Sub_Minutes = 0;
                for (int i_Stop_Index = 0; i_Stop_Index < self_Value.stopBeginList.Count(); i_Stop_Index++)
                {
                    string stopDateEnd = self_Value.stopEndList[i_Stop_Index].DateValue;
                    // Dashes are inserted between the year, month and day digits of the first
                    // eight characters, and the rest is appended unchanged before DateTime.Parse.
                    // A string shorter than eight characters throws, and the catch below then
                    // skips the whole time grid.
                    stopDateEnd = stopDateEnd.Substring(0, 4) + "-" + stopDateEnd.Substring(4, 2) + "-"
                                + stopDateEnd.Substring(6, 2) + stopDateEnd.Substring(8);

                    string stopDateBegin = self_Value.stopBeginList[i_Stop_Index].DateValue;
                    stopDateBegin = stopDateBegin.Substring(0, 4) + "-" + stopDateBegin.Substring(4, 2)
                            + "-" + stopDateBegin.Substring(6, 2) + stopDateBegin.Substring(8);

                    DateTime _ConEndTime = DateTime.Parse(stopDateEnd);
                    DateTime _ConBeginTime = DateTime.Parse(stopDateBegin);
                    TimeSpan timNow = _ConEndTime.Subtract(_ConBeginTime);

                    // Seconds are dropped, and an interval lasting a day or more is counted in
                    // full through Days.
                    d_Sub_Minutes += timNow.Days * 24 * 60 + timNow.Hours * 60 + timNow.Minutes;
                }

                // picWidth is pixels per trading minute across the plot width. Example: 600 px
                // over 7 hours (420 minutes) minus 90 stop minutes gives 600 / 330, about 1.82 px
                // per minute. TimeIsStop's counts are converted to pixels with this value below.
                self_Value.picWidth = (self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth) / (i_Hours * 60 - d_Sub_Minutes);

                // i_Draw_Time is the hour printed on the next label; it advances by 3 for each
                // label step.
                int i_Draw_Time = self_Value.marketBeginTime.Hour;
                #endregion

                #region 准备绘制
                Pen grayPen = new Pen();
                Pen perPen = new Pen();
                Brush gridBrush = new SolidColorBrush(self_Value.backGridColor);
                grayPen.Brush = gridBrush;

                // Vertical time lines use a dashed 0.8 px pen in the grid color.
                perPen.Brush = gridBrush;
                perPen.DashStyle = DashStyles.Dash;
                perPen.Thickness = 0.8;

                FontFamily _TimeLabelFont = new FontFamily(self_Value.timeTxtFontName);
                Brush _TimeLabelBrush = new SolidColorBrush(self_Value.timeTxtFontColor);

                double d_Last_PosX = 0;		//上一时间字符的位置
                // Each vertical line is drawn in two pieces: from top to the divider, and from
                // bottom2 to the time row. This leaves the volume caption strip under the divider
                // clear.
                double top = self_Value.picTopHeight + self_Value.perPicHeight;
                double bottom = self_Value.lineObject.GetYValue();
                double bottom2 = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;
                double timeBottom = this.ActualHeight - self_Value.timeHeight;
                double timeTxtY = timeBottom + 4;
                double picPerLeftX = self_Value.picLeftWidth;
                int i_Time_Count = 0;

                // The geometries are fields reused between renders, so they are cleared before
                // being reopened.
                _cueGeometry.Clear();
                _perGeometry.Clear();
                #endregion

                // The using blocks close both contexts before DrawGeometry runs; a
                // StreamGeometry's figures are only committed when its context is closed.
                using (StreamGeometryContext _CueSTC = _cueGeometry.Open())
                using (StreamGeometryContext _PerSTC = _perGeometry.Open())
                {
                    #region 根据非交易时间计算绘制开始时间及间隔
                    // _Now starts at the session's begin hour, with minutes and seconds dropped,
                    // built through a date string.
                    DateTime _Now = DateTime.Parse(self_Value.marketBeginTime.Year.ToString()
                            + "-" + self_Value.marketBeginTime.Month.ToString()
                            + "-" + self_Value.marketBeginTime.Day.ToString() + " "
                            + self_Value.marketBeginTime.Hour.ToString() + ":00:00");

                    //绘制时间
                    int i_Hour_Count = 0;
                    // One step per three hours, rounded up; for example, 7 hours gives 3 steps.
                    int i_Hour_Count2 = i_Hours / 3;
                    if ((i_Hours % 3) != 0)
                    {
                        i_Hour_Count2++;
                    }

                    for (int i_Draw_Hour = 0; i_Draw_Hour < i_Hour_Count2; i_Draw_Hour++)
                    {
                        // Each step tests the time three hours past the previous one against the
                        // stop intervals.
                        _Now = _Now.AddMinutes(180);

                        int i_Find_Hours = 0;
                        bool bStop = TimeIsStop(_Now, out i_Find_Hours);
                        // TimeIsStop counts on a scale where 30 is a full step, so multiplying by
                        // 6 turns the default 30 into 180 minutes, one three-hour step. A smaller
                        // count shortens the step: a count of 15 becomes 90 minutes, and at 1.82
                        // px per minute that is about 164 px.
                        i_Find_Hours *= 6;

                        // A false result means the time falls inside a stop interval. No line or
                        // label is drawn and the x position stays where it is, while the hour
                        // advances only on step indexes divisible by 3.
                        if (bStop == false)
                        {
                            if (i_Draw_Hour % 3 == 0)
                            {
                                i_Draw_Time += 3;
                                if (i_Draw_Time == 24)
                                {
                                    i_Draw_Time = 0;
                                }
                            }
                            continue;
                        }

                        // picPerLeftX accumulates across steps, so a shortened step shifts every
                        // later line to the left.
                        picPerLeftX += i_Find_Hours * self_Value.picWidth;

                        String hourBuffer = "";

                        if (i_Draw_Time < 10)
                        {
                            hourBuffer = "0" + i_Draw_Time.ToString() + ":00";
                        }
                        else
                        {
                            hourBuffer = i_Draw_Time.ToString() + ":00";
                        }

                        // Lines beyond the right border are not drawn, but the label code below
                        // still runs for that step.
                        if (picPerLeftX < self_Value.minutePicWidth - self_Value.picRightWidth)
                        {
                            _PerSTC.BeginFigure(new Point(picPerLeftX, top), true, false);
                            _PerSTC.LineTo(new Point(picPerLeftX, bottom), true, true);
                            _PerSTC.BeginFigure(new Point(picPerLeftX, bottom2), true, false);
                            _PerSTC.LineTo(new Point(picPerLeftX, timeBottom), true, true);
                        }

                        // d_Right_Ruler is the x where this step started, before the increment,
                        // moved 15 px left, so the hour label lands just left of the previous
                        // line. Example: with the plot's left edge at 50 and a 327 px step, the
                        // line goes at 377 and the label at 35.
                        double d_Right_Ruler = picPerLeftX - i_Find_Hours * self_Value.picWidth - 15;

                        FormattedText _TimeLabel = new FormattedText(
                            hourBuffer, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(_TimeLabelFont.ToString()),
                            self_Value.timeTxtFontSize, _TimeLabelBrush);

                        // A label whose left edge would fall within the previous label's width
                        // plus 2 px is skipped, and its hour is still advanced.
                        if ((d_Last_PosX + _TimeLabel.Width + 2) > d_Right_Ruler)
                        {
                            i_Draw_Time += 3;
                            if (i_Draw_Time == 24)
                            {
                                i_Draw_Time = 0;
                            }
                            continue;
                        }
                        else
                        {
                            // d_Last_PosX keeps the left edge of the last label drawn, which the
                            // overlap test above compares against.
                            d_Last_PosX = d_Right_Ruler;
                            dc.DrawText(_TimeLabel, new Point(d_Right_Ruler, timeTxtY));

                            i_Draw_Time += 3;
                            if (i_Draw_Time == 24)
                            {
                                i_Draw_Time = 0;
                            }

                            i_Hour_Count++;

                            // After the last step, a closing label for the next three-hour mark is
                            // placed 15 px left of the right border. It is subject to the same
                            // overlap test.
                            if (i_Draw_Hour == (i_Hour_Count2 - 1))
                            {
                                hourBuffer = "";
                                if (i_Draw_Time < 10)
                                {
                                    hourBuffer = "0" + i_Draw_Time.ToString() + ":00";
                                }
                                else
                                {
                                    hourBuffer = i_Draw_Time.ToString() + ":00";
                                }

                                d_Right_Ruler = self_Value.minutePicWidth - self_Value.picRightWidth - 15;

                                _TimeLabel = new FormattedText(
                                    hourBuffer, CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(_TimeLabelFont.ToString()),
                                    self_Value.timeTxtFontSize, _TimeLabelBrush);

                                if ((d_Last_PosX + _TimeLabel.Width + 2) > d_Right_Ruler)
                                {
                                    i_Draw_Time += 3;
                                    if (i_Draw_Time == 24)
                                    {
                                        i_Draw_Time = 0;
                                    }
                                    continue;
                                }

                                d_Last_PosX = d_Right_Ruler;
                                dc.DrawText(_TimeLabel, new Point(d_Right_Ruler, timeTxtY));
                            }

                            if (i_Draw_Time == 24)
                            {
                                i_Draw_Time = 0;
                            }

                            i_Time_Count++;
                        }
                    }
                    #endregion
                }

                // Stroked only after both contexts have closed; _perGeometry holds the dashed time
                // lines.
                dc.DrawGeometry(null, grayPen, _cueGeometry);
                dc.DrawGeometry(null, perPen, _perGeometry);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|DrawTodayPicBackGrid|" + ex.ToString());
            }
        }
        //绘制不是当天的时间分布
        private void DrawOtherDayPicBackGrid(DrawingContext dc)
        {
            try
            {
                #region 初始化时间变量
                // Same session-length count as the single-day grid, except that a month-crossing
                // span gets no extra hour for leftover minutes.
                int i_Hours = 0;

                if (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day < 0)
                {
                    TimeSpan _Tmp = self_Value.marketEndTime.Subtract(self_Value.marketBeginTime).Duration();
                    i_Hours = _Tmp.Days * 24 + _Tmp.Hours;

                }
                else if (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day > 1)
                {
                    i_Hours = (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day) * 24 - self_Value.marketBeginTime.Hour
                            + self_Value.marketEndTime.Hour;
                }
                else
                {
                    i_Hours = self_Value.marketEndTime.Hour - self_Value.marketBeginTime.Hour;
                    if (i_Hours < 0)
                    {
                        i_Hours += 24;
                    }
                    else if (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day > 0)
                    {
                        i_Hours += 24;
                    }
                    if (self_Value.marketEndTime.Minute != 0)
                    {
                        //分钟不为0，横坐标需要加1
                        i_Hours++;
                    }
                }

                int d_Sub_Minutes = 0;
                // Integer division sums only the first stopBeginList.Count() / drawDataDay
                // intervals. That is one day's share when each day adds the same number; for
                // example, 6 intervals over 3 days sums the first 2.
                for (int i_Stop_Index = 0; i_Stop_Index < self_Value.stopBeginList.Count() / self_Value.drawDataDay; i_Stop_Index++)
                {
                    string stopDateEnd = self_Value.stopEndList[i_Stop_Index].DateValue;
                    stopDateEnd = stopDateEnd.Substring(0, 4) + "-" + stopDateEnd.Substring(4, 2) + "-"
                                + stopDateEnd.Substring(6, 2) + stopDateEnd.Substring(8);

                    string stopDateBegin = self_Value.stopBeginList[i_Stop_Index].DateValue;
                    stopDateBegin = stopDateBegin.Substring(0, 4) + "-" + stopDateBegin.Substring(4, 2)
                            + "-" + stopDateBegin.Substring(6, 2) + stopDateBegin.Substring(8);

                    DateTime _ConEndTime = DateTime.Parse(stopDateEnd);
                    DateTime _ConBeginTime = DateTime.Parse(stopDateBegin);
                    TimeSpan timNow = _ConEndTime.Subtract(_ConBeginTime);

                    d_Sub_Minutes += timNow.Days * 24 * 60 + timNow.Hours * 60 + timNow.Minutes;
                }

                // picWidth is pixels per trading minute over all days. Example: 600 px, 330
                // trading minutes a day and 3 days give 600 / 990, about 0.61.
                self_Value.picWidth = (self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth)
                        / ((i_Hours * 60 - d_Sub_Minutes) * self_Value.drawDataDay);

                // One label per trading day, in data order, taken from the loaded records.
                List<string> l_allDataTime = getAllDataTime();
                FontFamily _TimeLabelFont = new FontFamily(self_Value.timeTxtFontName);
                Brush _TimeLabelBrush = new SolidColorBrush(self_Value.timeTxtFontColor);
                // picTotalSpace is the width of one day's column; for example, 600 px over 3 days
                // gives 200.
                double picTotalSpace = (self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth) / self_Value.drawDataDay;

                #endregion

                #region 准备绘制
                Brush fillBrush = new SolidColorBrush(self_Value.otherdayFilleColor);
                System.Windows.Media.Pen fillPen = new System.Windows.Media.Pen();
                fillPen.Brush = fillBrush;
                // Shades every day column except the last, in both the price pane (height
                // minuteHeight) and the volume pane below the divider (height tradeVolHeight).
                // Both heights were stored by DrawTickBackGrid. With 3 days of 200 px, the shaded
                // width is 400.
                System.Windows.Rect fillRect = new System.Windows.Rect(self_Value.picLeftWidth, self_Value.picTopHeight + self_Value.perPicHeight,
                                                self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth - picTotalSpace,
                                                self_Value.minuteHeight);
                dc.DrawRectangle(fillBrush, fillPen, fillRect);


                System.Windows.Rect tradeRect = new System.Windows.Rect(self_Value.picLeftWidth, self_Value.lineObject.GetYValue() + self_Value.perPicHeight,
                                                self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth - picTotalSpace,
                                                self_Value.tradeVolHeight);
                dc.DrawRectangle(fillBrush, fillPen, tradeRect);

                Pen perPen = new Pen();
                Brush gridBrush = new SolidColorBrush(self_Value.otherdayGapColor);
                perPen.Brush = gridBrush;
                double top = self_Value.picTopHeight + self_Value.perPicHeight;
                double bottom = self_Value.lineObject.GetYValue();
                double picPerLeftX = self_Value.picLeftWidth;

                double bottom2 = bottom + self_Value.perPicHeight;
                double timeBottom = this.ActualHeight - self_Value.timeHeight;
                int i = 0;
                for (i = 0; i < self_Value.drawDataDay; i++)
                {
                    // Having fewer day labels than drawDataDay ends the drawing early, leaving the
                    // later separators and labels undrawn. A null list from getAllDataTime throws
                    // here, and the catch logs it.
                    if (i >= l_allDataTime.Count())
                    {
                        return;
                    }

                    // Day separators sit at the left edge of each column, the first one on the
                    // plot's left border. Like the single-day lines, they are split around the
                    // volume caption strip.
                    dc.DrawLine(perPen, new Point(picPerLeftX + picTotalSpace * i, top), new Point(picPerLeftX + picTotalSpace * i, bottom));
                    dc.DrawLine(perPen, new Point(picPerLeftX + picTotalSpace * i, bottom2), new Point(picPerLeftX + picTotalSpace * i, timeBottom));

                    FormattedText _TimeLabel = new FormattedText(
                        l_allDataTime[i], CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(_TimeLabelFont.ToString()),
                        self_Value.timeTxtFontSize, _TimeLabelBrush);

                    // Each day's label starts at its separator, 4 px below the time-row line.
                    dc.DrawText(_TimeLabel, new Point(picPerLeftX + picTotalSpace * i, timeBottom + 4));
                }
                #endregion


            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|DrawOtherDayPicBackGrid|" + ex.ToString());
            }
        }

        /// <summary>
        /// Takes each record's tradeDay from character 5 onward and adds it whenever it differs
        /// from the previous record's value, so only consecutive repeats collapse: A, A, B, A gives
        /// A, B, A. Returns null after logging if a tradeDay is shorter than five characters or the
        /// data list is missing.
        /// </summary>
        private List<string> getAllDataTime()
        {
            try
            {
                List<string> l_GridTimeList = new List<string>();
                string tmpStr = "";
                foreach (MinuteData data in self_Value.allDrawData)
                {
                    string showTime = data.tradeDay.Substring(5);
                    if (tmpStr == "")
                    {
                        tmpStr = showTime;
                        l_GridTimeList.Add(tmpStr);
                    }
                    else if (tmpStr.Equals(showTime) == false)
                    {
                        tmpStr = showTime;
                        l_GridTimeList.Add(tmpStr);
                    }
                }

                return l_GridTimeList;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|getAllDataTime|" + ex.ToString());
                return null;
            }
        }
        #endregion

        #region 价格轴和比率
        /// <summary>
        /// Draws horizontal price lines over the price pane, centred on yesterdayPrice, with prices
        /// on the left and percent change on the right. It also rewrites maxMinutePrice and
        /// minMinutePrice in self_Value to the symmetric range it draws.
        /// </summary>
        private void DrawHPriceGird(DrawingContext dc)
        {
            #region 准备参数设置
            try
            {
                if (self_Value == null)
                {
                    return;
                }

                if (double.IsInfinity(self_Value.minuteHeight))
                {
                    return;
                }


                // The row count starts at 3 and is adjusted so each band is 40 to 80 px where
                // possible. Example: a 300 px pane gives 100 px bands, too tall, so it moves to 4
                // rows of 75. A 100 px pane gives 33.3, too short, so it moves to 2 rows of 50.
                int _Height_Count = 3;
                double _Height_Height = self_Value.minuteHeight / _Height_Count;

                while (_Height_Height > 80)
                {
                    _Height_Count++;
                    _Height_Height = self_Value.minuteHeight / _Height_Count;
                }

                while (_Height_Height < 40)
                {
                    _Height_Count--;
                    // Never fewer than one row: a 30 px pane ends with a single 30 px band.
                    if (_Height_Count < 1)
                    {
                        _Height_Count = 1;
                        _Height_Height = self_Value.minuteHeight / _Height_Count;
                        break;
                    }

                    _Height_Height = self_Value.minuteHeight / _Height_Count;
                }

                //在Top和bottom范围内找出最大/小值
                CalMaxMinPriceValue(self_Value.allDrawData, out self_Value.maxMinutePrice, out self_Value.minMinutePrice);
                // The latest quote can also widen the range. Its price lowers the minimum only
                // when it is positive, so a zero price cannot pull the scale down to zero.
                if (self_Value.drawLastData != null)
                {
                    if (self_Value.maxMinutePrice < self_Value.drawLastData.newPrice)
                    {
                        self_Value.maxMinutePrice = self_Value.drawLastData.newPrice;
                    }
                    if (self_Value.minMinutePrice > self_Value.drawLastData.newPrice && self_Value.drawLastData.newPrice > 0)
                    {
                        self_Value.minMinutePrice = self_Value.drawLastData.newPrice;
                    }
                }

                //基准在中间
                double MaxMinLen = 0;
                // The larger distance from yesterdayPrice to either extreme sets the half-range,
                // and MaxMinLen is the price step per band. Example: yesterday 100, high 103, low
                // 98 and 4 rows give distances 2 and 3, so MaxMinLen = 2 × 3 / 4 = 1.5.
                if (Math.Abs(self_Value.yesterdayPrice - self_Value.minMinutePrice) < Math.Abs(self_Value.maxMinutePrice - self_Value.yesterdayPrice))
                {
                    MaxMinLen = 2 * Math.Abs(self_Value.maxMinutePrice - self_Value.yesterdayPrice) / _Height_Count;
                }
                else
                {
                    MaxMinLen = 2 * Math.Abs(self_Value.yesterdayPrice - self_Value.minMinutePrice) / _Height_Count;
                }

                // The range is made symmetric about yesterdayPrice. In the example it becomes 97
                // to 103, with rows at 103, 101.5, 100 and 98.5.
                self_Value.maxMinutePrice = self_Value.yesterdayPrice + MaxMinLen * _Height_Count / 2;
                self_Value.minMinutePrice = self_Value.yesterdayPrice - MaxMinLen * _Height_Count / 2;

                //开始绘制
                //价格横线
                double top = self_Value.picTopHeight + self_Value.perPicHeight;
                double left = self_Value.picLeftWidth;
                double right = self_Value.minutePicWidth - self_Value.picRightWidth;

                Pen grayPen = new Pen();
                Brush gridBrush = new SolidColorBrush(self_Value.backGridColor);
                grayPen.Brush = gridBrush;
                grayPen.DashStyle = DashStyles.Solid;
                grayPen.Thickness = 0.5;

                // The row at index _Height_Count / 2 gets this thicker 1.5 px pen; in the 4-row
                // example that is row 2, priced at 100.
                Pen lastPen = new Pen();
                lastPen.Brush = gridBrush;
                lastPen.DashStyle = DashStyles.Solid;
                lastPen.Thickness = 1.5;

                string pricetxt = "";
                string pricetxtpercent = "";

                FontFamily _PriceLabelFont = new FontFamily(self_Value.picGridFontName);

                //以昨日价格为准
                Brush UpYeaPrice = new SolidColorBrush(self_Value.upYesPriceColor);
                Brush DownYeaPrice = new SolidColorBrush(self_Value.downYesPriceColor);
                Brush YeaPrice = new SolidColorBrush(self_Value.yesterPriceColor);

                // Rows are drawn from the top edge downward, so the bottom edge, which carries the
                // minimum price, gets no line or label.
                for (int Height_Draw = 0; Height_Draw < _Height_Count; Height_Draw++)
                {
                    double top1 = top + Height_Draw * _Height_Height;
                    if (Height_Draw == (_Height_Count / 2))
                    {
                        dc.DrawLine(lastPen, new Point(left, top1), new Point(right, top1));
                    }
                    else
                    {
                        dc.DrawLine(grayPen, new Point(left, top1), new Point(right, top1));
                    }

                    #region 文字和百分比数字
                    double showPrice = self_Value.maxMinutePrice - MaxMinLen * Height_Draw;
                    // The price goes through ZdFunction.getPictureLineValue with comUnit and
                    // dotLen and is then formatted with marketDotLen.
                    pricetxt = ZdFunction.getPictureLineValue(self_Value.comUnit, showPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);

                    // Percent change against yesterdayPrice, with three decimals; for example,
                    // 101.5 against 100 gives 1.500%. A zero yesterdayPrice shows 0% in place of a
                    // division result.
                    if (self_Value.yesterdayPrice != 0)
                    {
                        pricetxtpercent = ((self_Value.maxMinutePrice - MaxMinLen * Height_Draw
                                                - self_Value.yesterdayPrice) * 100 / self_Value.yesterdayPrice).ToString("f3") + "%";
                    }
                    else
                    {
                        pricetxtpercent = "0%";
                    }

                    // These exact texts are replaced: the price becomes 0, and the percent becomes
                    // 0 without a percent sign.
                    if (pricetxt == "非数字")
                    {
                        pricetxt = "0";
                    }

                    if (pricetxtpercent == "非数字%")
                    {
                        pricetxtpercent = "0";
                    }

                    // Rows above the middle use the up color, the middle row the yesterday color,
                    // and rows below it the down color. Prices sit right-aligned 2 px left of the
                    // plot, percents 2 px right of it, and both are raised 8 px from the line.
                    if (Height_Draw < (_Height_Count / 2))
                    {
                        FormattedText _LineGrid_Price = new FormattedText(
                            pricetxt, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(_PriceLabelFont.ToString()),
                            self_Value.timeTxtFontSize, UpYeaPrice);

                        FormattedText _LineGrid_PricePercent = new FormattedText(
                            pricetxtpercent, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(_PriceLabelFont.ToString()),
                            self_Value.timeTxtFontSize, UpYeaPrice);

                        dc.DrawText(_LineGrid_Price, new Point(left - _LineGrid_Price.Width - 2, top1 - 8));
                        dc.DrawText(_LineGrid_PricePercent, new Point(right + 2, top1 - 8));
                    }
                    else if (Height_Draw == (_Height_Count / 2))
                    {
                        FormattedText _LineGrid_Price = new FormattedText(
                            pricetxt, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(_PriceLabelFont.ToString()),
                            self_Value.timeTxtFontSize, YeaPrice);

                        FormattedText _LineGrid_PricePercent = new FormattedText(
                            pricetxtpercent, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(_PriceLabelFont.ToString()),
                            self_Value.timeTxtFontSize, YeaPrice);

                        dc.DrawText(_LineGrid_Price, new Point(left - _LineGrid_Price.Width - 2, top1 - 8));
                        dc.DrawText(_LineGrid_PricePercent, new Point(right + 2, top1 - 8));
                    }
                    else
                    {
                        FormattedText _LineGrid_Price = new FormattedText(
                            pricetxt, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(_PriceLabelFont.ToString()),
                            self_Value.timeTxtFontSize, DownYeaPrice);

                        FormattedText _LineGrid_PricePercent = new FormattedText(
                            pricetxtpercent, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(_PriceLabelFont.ToString()),
                            self_Value.timeTxtFontSize, DownYeaPrice);

                        dc.DrawText(_LineGrid_Price, new Point(left - _LineGrid_Price.Width - 2, top1 - 8));
                        dc.DrawText(_LineGrid_PricePercent, new Point(right + 2, top1 - 8));
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|DrawHPriceGird|" + ex.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Draws horizontal volume lines over the volume pane with labels on the left. It rewrites
        /// maxTradeVol in self_Value to a value that divides evenly into the rows.
        /// </summary>
        private void DrawHVolGrid(DrawingContext dc)
        {
            try
            {
                #region 准备参数设置
                if (self_Value == null)
                {
                    return;
                }

                if (double.IsInfinity(self_Value.tradeVolHeight))
                {
                    return;
                }

                // Rows are sized to 30 to 60 px where possible, using the same method as the price
                // grid. Example: a 100 px pane gives 33.3 px with 3 rows and stays at 3.
                int _Height_Count = 3;
                double _Height_Height = self_Value.tradeVolHeight / _Height_Count;

                while (_Height_Height > 60)
                {
                    _Height_Count++;
                    _Height_Height = self_Value.tradeVolHeight / _Height_Count;
                }

                while (_Height_Height < 30)
                {
                    _Height_Count--;
                    if (_Height_Count < 1)
                    {
                        _Height_Count = 1;
                        _Height_Height = self_Value.tradeVolHeight / _Height_Count;
                        break;
                    }

                    _Height_Height = self_Value.tradeVolHeight / _Height_Count;
                }

                //找出最大/小值
                CalMaxVolValue(self_Value.allDrawData, out self_Value.maxTradeVol);
                // The latest quote's volume can raise the maximum.
                if (self_Value.drawLastData != null)
                {
                    if (self_Value.drawLastData.tradeVol > self_Value.maxTradeVol)
                    {
                        self_Value.maxTradeVol = self_Value.drawLastData.tradeVol;
                    }
                }

                // Each band's volume is rounded up to a whole number, and the maximum is rebuilt
                // from it. Example: a maximum of 1000 over 3 rows gives 333.33, rounded to 334, so
                // the maximum becomes 1002 with labels 1002, 668 and 334.
                double height = self_Value.maxTradeVol / _Height_Count;
                double _minHeight = height;
                _minHeight = Math.Ceiling(_minHeight);
                self_Value.maxTradeVol = _minHeight * _Height_Count;



                //开始绘制
                double top = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;
                double left = self_Value.picLeftWidth;
                double right = self_Value.minutePicWidth - self_Value.picRightWidth;

                Pen grayPen = new Pen();
                Brush gridBrush = new SolidColorBrush(self_Value.backGridColor);
                grayPen.Brush = gridBrush;
                grayPen.DashStyle = DashStyles.Solid;
                grayPen.Thickness = 0.5;

                string pricetxt = "";

                FontFamily _PriceLabelFont = new FontFamily(self_Value.picGridFontName);

                Brush _PriceLabelBrush = new SolidColorBrush(self_Value.volLineColor);

                for (int Height_Draw = 0; Height_Draw < _Height_Count; Height_Draw++)
                {
                    // Rows start below the caption strip under the divider and step down by the
                    // band height. As in the price grid, the bottom edge gets no line.
                    double top1 = top + Height_Draw * _Height_Height;

                    dc.DrawLine(grayPen, new Point(left, top1), new Point(right, top1));

                    // Labels count down from maxTradeVol by one rounded band per row, shown with
                    // no decimals.
                    pricetxt = (self_Value.maxTradeVol - Height_Draw * _minHeight).ToString("f0");

                    FormattedText _LineGrid_Price = new FormattedText(
                        pricetxt, CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(_PriceLabelFont.ToString()),
                        self_Value.timeTxtFontSize, _PriceLabelBrush);

                    dc.DrawText(_LineGrid_Price, new Point(left - _LineGrid_Price.Width - 2, top1 - 8));
                }
                #endregion
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|DrawHVolGrid|" + ex.ToString());
            }
        }

        //在高开低收中取出Count个记录的最高价最低价
        private void CalMaxMinPriceValue(List<MinuteData> l, out double max, out double min)
        {
            // DrawHPriceGird passes self_Value's fields as the out targets, so they are reset to 0
            // first. If the loop throws, they keep whatever partial result it had reached.
            max = 0;
            min = 0;

            bool bFirst = true;
            try
            {
                for (int i = 0; i < l.Count(); i++)
                {
                    // Records with tradeVol -1 are left out of the range entirely.
                    if (l[i].tradeVol == -1)
                    {
                        continue;
                    }

                    // The first kept record seeds both ends, so an empty list, or one whose
                    // records are all skipped, leaves max and min at 0.
                    if (bFirst == true)
                    {
                        max = l[i].newPrice;
                        min = l[i].newPrice;
                        bFirst = false;
                    }

                    if (max < l[i].newPrice)
                    {
                        max = l[i].newPrice;
                    }
                    if (min > l[i].newPrice)
                    {
                        min = l[i].newPrice;
                    }

                    // perPrice counts toward the range as well as newPrice, so both values of
                    // every kept record fit inside it.
                    if (max < l[i].perPrice)
                    {
                        max = l[i].perPrice;
                    }
                    if (min > l[i].perPrice)
                    {
                        min = l[i].perPrice;
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|CalMaxMinPriceValue|" + ex.ToString());
            }
        }

        private void CalMaxVolValue(List<MinuteData> l, out double max)
        {
            // Seeds from the first record and keeps the largest tradeVol. Unlike the price scan,
            // records with -1 are not skipped; an empty list or a null list leaves 0.
            max = 0;

            try
            {
                for (int i = 0; i < l.Count(); i++)
                {
                    if (i == 0)
                    {
                        max = l[i].tradeVol;
                    }

                    if (max < l[i].tradeVol)
                    {
                        max = l[i].tradeVol;
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|CalMaxVolValue|" + ex.ToString());
            }
        }
        #endregion

        #region 窗口功能
        /// <summary>
        /// Reads formButton as a row of flag characters and returns the index of the buttonNum-th
        /// '1', counting from 1, or -1 if there are fewer. Example: "10110" gives 2 for buttonNum
        /// 2, 3 for buttonNum 3, and -1 for buttonNum 4.
        /// </summary>
        public int getFormButtonIndex(int buttonNum)
        {
            int m_Index = 0;
            for (int i = 0; i < self_Value.formButton.Length; i++)
            {
                string buff = self_Value.formButton.Substring(i, 1);
                if (buff == "1")
                {
                    m_Index++;
                    if (m_Index == buttonNum)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Maps a flag index to the code CloseWindows returns: 0 gives 1, 1 gives 2, 2 gives 7, 3
        /// gives 3, 4 gives 4. Any other index, including -1, gives -1.
        /// </summary>
        public int getFormButtonReturn(int formButtonIndex)
        {
            if (formButtonIndex == 0)
            {
                return 1;
            }
            else if (formButtonIndex == 1)
            {
                return 2;
            }
            else if (formButtonIndex == 2)
            {
                return 7;
            }
            else if (formButtonIndex == 3)
            {
                return 3;
            }
            else if (formButtonIndex == 4)
            {
                return 4;
            }

            return -1;
        }

        /// <summary>
        /// Hit-tests header boxes laid out leftward from the right edge. Box i spans x from
        /// minutePicWidth - i × (CloseSize + 2) for CloseSize pixels, and y from 2 to 2 +
        /// CloseSize, with exclusive bounds. Example: width 500 and size 10 give x 488 to 498 for
        /// box 1 and 476 to 486 for box 2. The i-th box answers for the i-th '1' in formButton.
        /// OnRender passes the same size 10 to its drawing call.
        /// </summary>
        public int CloseWindows(Point e, int CloseSize = 10)
        {
            try
            {
                double d_X = self_Value.minutePicWidth - CloseSize - 2;
                double d_Y = 2;

                for (int i = 1; i <= self_Value.formButton.Length; i++, d_X -= (CloseSize + 2))
                {
                    if (e.X > d_X && e.X < (d_X + CloseSize)
                        && e.Y > d_Y && e.Y < (d_Y + CloseSize))
                    {
                        int formButtonIndex = getFormButtonIndex(i);
                        return getFormButtonReturn(formButtonIndex);
                    }
                }
                return -1;

            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|CloseWindows|" + ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Returns true while the pointer is over the divider. With the left button down, it also
        /// selects the divider and moves it to the pointer. Once selected, it keeps returning true
        /// even off the line, but the line follows only while SelectPoint still reports a hit.
        /// </summary>
        public bool SelectPicGapLine(MouseEventArgs e)
        {
            try
            {
                Point _Point = e.GetPosition(this);
                if (self_Value.lineObject.SelectPoint(_Point) == true)
                {
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        self_Value.lineObject.Selected = true;
                        self_Value.lineObject.SetYValue(_Point.Y);
                    }
                    else
                    {
                        return true;
                    }
                }

                if (self_Value.lineObject.Selected == true)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|SelectPicGapLine|" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Finishes a drag: a selected divider takes the point's Y, is deselected, and the method
        /// returns true; otherwise it returns false. On the next render, a Y that makes either pane
        /// negative snaps back to two thirds of the height.
        /// </summary>
        public bool SetPicGapLine(Point p)
        {
            try
            {
                if (self_Value.lineObject.Selected == true)
                {
                    self_Value.lineObject.SetYValue(p.Y);
                    self_Value.lineObject.Selected = false;

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "MinutePicBack|SetPicGapLine|" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Tests drawTime against every stop interval and returns false when it lies inside a
        /// non-trading period, true otherwise. drawCount gives the step length the caller uses,
        /// where 30 is a full step. Later intervals can overwrite an earlier interval's result,
        /// except the multi-day check, which stops at its first match.
        /// </summary>
        public bool TimeIsStop(DateTime drawTime, out int drawCount)
        {
            drawCount = 30;
            bool bStop = true;

            for (int i = 0; i < self_Value.stopBeginList.Count(); i++)
            {
                // Same date rewriting as in the grid methods. A short string throws out of this
                // method and is caught by the caller's catch.
                string stopDateEnd = self_Value.stopEndList[i].DateValue;
                stopDateEnd = stopDateEnd.Substring(0, 4) + "-" + stopDateEnd.Substring(4, 2) + "-"
                            + stopDateEnd.Substring(6, 2) + stopDateEnd.Substring(8);

                string stopDateBegin = self_Value.stopBeginList[i].DateValue;
                stopDateBegin = stopDateBegin.Substring(0, 4) + "-" + stopDateBegin.Substring(4, 2)
                        + "-" + stopDateBegin.Substring(6, 2) + stopDateBegin.Substring(8);

                DateTime _ConEndTime = DateTime.Parse(stopDateEnd);
                DateTime _ConBeginTime = DateTime.Parse(stopDateBegin);

                // time3 is how far the stop begins after drawTime and time4 how far it ends after
                // it; each turns negative once drawTime has passed it. Hours and Minutes exclude
                // Days, so the component tests below treat an interval a whole number of days away
                // like one on drawTime's day.
                TimeSpan time3 = _ConBeginTime.Subtract(drawTime);
                TimeSpan time4 = _ConEndTime.Subtract(drawTime);

                TimeSpan ConAndBeignTime = _ConEndTime.Subtract(_ConBeginTime);

                // When the session spans more than a day, a drawTime strictly between begin and
                // end is a stop at once, and the loop ends.
                if (self_Value.marketEndTime.Day - self_Value.marketBeginTime.Day > 1)
                {
                    if (DateTime.Compare(_ConBeginTime, drawTime) < 0 && DateTime.Compare(drawTime, _ConEndTime) < 0)
                    {
                        bStop = false;
                        break;
                    }
                }

                // A stop under an hour, 1 to 29 minutes long: at the exact stop end, the count
                // becomes the stop's begin minute. Example: a stop from 10:15 to 10:30 checked at
                // 10:30 gives 15, which the caller turns into 90 minutes.
                if (ConAndBeignTime.Hours == 0 && ConAndBeignTime.Minutes > 0 && ConAndBeignTime.Minutes < 30)
                {
                    if ( time4.Hours == 0 && time4.Minutes == 0)
                    {
                        drawCount = _ConBeginTime.Minute;
                    }
                }
                else if (ConAndBeignTime.Hours > 0 && ConAndBeignTime.Minutes > 0 && ConAndBeignTime.Minutes < 30)
                {
                    // A stop of an hour or more with 1 to 29 extra minutes, where the begin is
                    // less than an hour before drawTime. A begin under 30 minutes earlier gives
                    // that many minutes as the count; 30 minutes or more marks a stop.
                    if (time3.Hours == 0 && time3.Minutes < 0)
                    {
                        if (_ConBeginTime.Minute == (30 + time3.Minutes))
                        {
                            drawCount = _ConBeginTime.Minute;
                        }
                        else if (time3.Hours == 0 && Math.Abs(time3.Minutes) < 30)
                        {
                            drawCount = Math.Abs(time3.Minutes);
                            bStop = true;
                        }
                        else
                        {
                            bStop = false;
                        }
                    }
                    else if (time4.Hours >= 0 && time4.Minutes >= 0)
                    {
                        // Up to the end: being an hour or more past the begin and an hour or more
                        // before the end is a stop. A begin at or after drawTime with the end an
                        // hour or more away is not a stop. Within the last hour before the end is
                        // a stop.
                        if (time3.Hours <= -1 && time4.Hours >= 1)
                        {
                            bStop = false;
                        }
                        else if (time4.Hours > 0 && time4.Minutes >= 0)
                        {
                            bStop = true;
                        }
                        else
                        {
                            bStop = false;
                        }
                    }
                }
                else
                {
                    // Any other stop length: a drawTime between begin and end is a stop unless it
                    // is exactly the begin or the begin is under 30 minutes earlier, in which case
                    // those minutes become the count. Example: a stop from 11:30 to 13:30 checked
                    // at 12:00 is a stop; checked at 12:10 it gives a count of 20.
                    if (time3.Hours <= 0 && time3.Minutes <= 0 && time4.Hours >= 0 && time4.Minutes >= 0)
                    {
                        bStop = false;
                        if (time3.Hours == 0 && time3.Minutes == 0)
                        {
                            bStop = true;
                        }
                        else if (time3.Hours > 0 && time3.Minutes < 0)
                        {
                            if (Math.Abs(time3.Minutes) > 30)
                            {
                                bStop = false;
                            }
                            else
                            {
                                drawCount = Math.Abs(time3.Minutes);
                                bStop = true;
                            }
                        }
                        else if (time3.Hours == 0 && Math.Abs(time3.Minutes) < 30)
                        {
                            drawCount = Math.Abs(time3.Minutes);
                            bStop = true;
                        }
                        else if (time3.Hours == 0 && Math.Abs(time3.Minutes) == 30)
                        {
                            bStop = false;
                        }
                    }
                    else if (time3.Hours <= 0 && time3.Minutes <= 0 && time4.Hours >= 0 && time4.Minutes < 0)
                    {
                        // Less than an hour past the end (Hours 0, Minutes negative): not a stop,
                        // and the minutes since the end, capped at 30, become the count. Example:
                        // a stop ending at 13:30 checked at 14:00 gives 30.
                        bStop = true;

                        drawCount = Math.Abs(time4.Minutes);
                        if (drawCount > 30)
                        {
                            drawCount = 30;
                        }
                        else if (time4.Hours == 0 && time4.Minutes < 0)
                        {
                            drawCount = Math.Abs(time4.Minutes);
                            bStop = true;
                        }
                    }
                }
            }

            // With no stop intervals, the result is true with a count of 30, one full step.
            return bStop;
        }
        #endregion
    }
}
