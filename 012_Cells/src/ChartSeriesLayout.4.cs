/*
 * Computes screen geometry for chart series inside a plot rectangle and draws from it. The two
 * LayoutColumns overloads place each point of the 100% stacked line types at its cumulative share
 * of the category total. They draw the series line, drop fills, high-low fills and up-down boxes,
 * and return label anchors; the public overload hands date category axes to the private one.
 * DrawLineSeries and DrawBarSeries step through categories and series, appending segments that
 * share a state value passed by reference. DrawPointSeries stacks clamped values from a base
 * position and sorts them before appending. Each public entry checks the category axis kind first
 * and switches to a date-based path, where slots come from AxisPainter date differences.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct ChartSeriesLayout
{
	/// <summary>
	/// Lays out one series of a 100% stacked line chart. Each point's height is its cumulative
	/// stack's share of the category's absolute total, scaled to the value axis range. Other
	/// stacked series are processed only when up-down boxes or high-low fills need their points.
	/// Returns one entry per labelled point of the target series: its bwzc index, the category, the
	/// screen point and the category axis.
	/// </summary>
	internal static ArrayList LayoutColumns(Canvas graphics, ChartSeries3 series, Rectangle bounds, float baseline, int categoryCount)
	{
		ChartContext seriesViewBase = series.bwyd();
		ChartType2[] chartTypes = new ChartType2[2] { ChartType2.Line100PercentStacked, ChartType2.Line100PercentStackedWithDataMarkers };
		AxisGroup axisGroup = series.bwyy();
		Axis2 hsrVar = null;
		Axis2 hsrVar2 = null;
		if (axisGroup == AxisGroup.Primary)
		{
			hsrVar = seriesViewBase.axnk();
			hsrVar2 = seriesViewBase.axns();
		}
		else
		{
			hsrVar = seriesViewBase.axnl();
			hsrVar2 = seriesViewBase.axnt();
		}
		// Date category axes take the overload that spaces points by date difference instead of by
		// category index.
		if (hsrVar.aaxh() == AxisKind3.Date)
		{
			return LayoutColumns(graphics, series, bounds, baseline);
		}
		// point is the y of value 0: max/(max-min) of the height from the top, or from the bottom
		// when the value axis is reversed. Example: min -20, max 80, height 200, top 10 gives 10 +
		// 80/100*200 = 170.
		float point = 0f;
		if (!hsrVar2.aaxo())
		{
			point = bounds.Y + (float)hsrVar2.aaxw() / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
		}
		else
		{
			point = bounds.Bottom - (float)hsrVar2.aaxw() / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
		}
		SeriesCollection3 axnq = seriesViewBase.axnq();
		int seriesCount = axnq.Count;
		float trans = series.knv() / 100f;
		double num3 = hsrVar2.aaya();
		double num4 = hsrVar2.aaxw();
		bool num5 = series.kny();
		BrushStyle2 color = series.bwyq();
		BrushStyle2 color2 = series.bwyr();
		CellFormat3 lines = series.bwyt();
		CellFormat3 lines2 = series.bwyu();
		ArrayList arrayList2 = new ArrayList();
		// When aavg is set, the category axis maximum replaces categoryCount as the number of
		// category slots.
		int num2 = categoryCount;
		if (hsrVar.aavg)
		{
			num2 = (int)hsrVar.aaxw();
		}
		int divisions = 0;
		// With aaxb or addc set, points sit in the middle of num2 slots. Otherwise the first and
		// last points sit on the edges, giving num2 - 1 gaps, with a minimum of 1 so one category
		// does not divide by zero. Example: width 300 and 4 categories gives 75 px per centred
		// slot, or 100 px per edge-to-edge gap.
		if (hsrVar.aaxb() || seriesViewBase.addc())
		{
			divisions = num2;
		}
		else
		{
			divisions = num2 - 1;
			if (divisions == 0)
			{
				divisions = 1;
			}
		}
		double num = (double)bounds.Width / (double)divisions;
		ArrayList arrayList4 = new ArrayList();
		ArrayList arrayList3 = new ArrayList();
		// Only series of the two 100% stacked line types in this axis group are collected; their
		// order in this list is the stacking order.
		IList arrayList5 = axnq.azfl(axisGroup, chartTypes);
		for (int i = 0; i < arrayList5.Count; i++)
		{
			ChartSeries3 serie = (ChartSeries3)arrayList5[i];
			// The target series is always kept. Other series are skipped when axom is set, or when
			// neither kob (up-down boxes) nor knz (high-low fill) is set on the target.
			if ((seriesViewBase.axom() && !serie.Equals(series)) || (!series.kob() && !series.knz() && !serie.Equals(series)))
			{
				continue;
			}
			// num7 bounds the loops below over the start of arrayList5, so only the first num7
			// series add to this series' stack.
			int num7 = axnq.azfl(serie, axisGroup, chartTypes);
			int num8 = serie.bwzc();
			ArrayList arrayList6 = new ArrayList();
			IntList indices = new IntList();
			ItemCollection7 items = serie.bwyn();
			// Every category adds one entry to arrayList6 and indices, null for a missing item.
			// This keeps position j in each collected list equal to category j for the
			// per-category pass below.
			for (int j = 0; j < categoryCount; j++)
			{
				if (items.GetItem(j) == null)
				{
					arrayList6.Add(null);
					indices.Add(j);
					if (serie.Equals(series))
					{
						arrayList3.Add(null);
					}
					continue;
				}
				// x is the slot width times the category index plus one pixel, plus half a slot in
				// centred mode. It is measured from the right edge when the category axis is
				// reversed. Example: 75 px slots, j = 2, centred gives 150 + 1 + 37.5 = 188.5 from
				// the left.
				double num9 = (float)num * (float)j + 1f;
				if (hsrVar.aaxb() || seriesViewBase.addc())
				{
					num9 += (float)(num / 2.0);
				}
				if (hsrVar.aaxo())
				{
					num9 = (float)bounds.X + (float)bounds.Width - num9;
				}
				else
				{
					num9 = (float)bounds.X + num9;
				}
				double num10 = items.GetItem(j).bnrv();
				double num11 = num10;
				double num12 = 0.0;
				// Negative values add only the negative values of earlier series, and positive
				// values only the positive ones, so the two directions build separately from the
				// zero line.
				if (num10 < 0.0)
				{
					for (int k = 0; k < num7; k++)
					{
						DataPoint2 jld = ((ChartSeries3)arrayList5[k]).bwyn().GetItem(j);
						if (jld != null)
						{
							double num13 = jld.bnrv();
							if (num13 < 0.0)
							{
								num11 += num13;
							}
						}
					}
				}
				else
				{
					for (int l = 0; l < num7; l++)
					{
						DataPoint2 jld2 = ((ChartSeries3)arrayList5[l]).bwyn().GetItem(j);
						if (jld2 != null)
						{
							double num14 = jld2.bnrv();
							if (num14 > 0.0)
							{
								num11 += num14;
							}
						}
					}
				}
				// num12 sums absolute values over all collected series at this category; it is the
				// 100% reference.
				for (int m = 0; m < arrayList5.Count; m++)
				{
					DataPoint2 jld3 = ((ChartSeries3)arrayList5[m]).bwyn().GetItem(j);
					if (jld3 != null)
					{
						double num15 = jld3.bnrv();
						num12 += Math.Abs(num15);
					}
				}
				// The stack height in pixels is the cumulative share as a percentage, divided by
				// the axis range and times the height. Example: values 2, 3, 5, this series third
				// and num7 = 2 give num11 = 10 and num12 = 10, so 100%; with axis 0..100 and
				// height 200 that is 200 px. A zero total gives 0.
				float num16 = ((num12 == 0.0) ? 0f : ((float)Math.Abs(num11) * 100f / (float)num12 / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height));
				// Label settings come from the target series even while other series are
				// processed, but budw is only called for the target series.
				DataLabel3 dataLabel = series.bwyf();
				if (dataLabel != null && dataLabel.rwe() != LabelMode2.None)
				{
					PointF pointF = new PointF((float)num9, point);
					double num17 = 0.0;
					double num18 = 0.0;
					float y = 0f;
					float y2 = 0f;
					if (dataLabel != null && !items.GetItem(j).bnrj())
					{
						// FixedValue uses rwd for both label values, and Percentage takes rwd
						// percent of the point's own value. Custom reads the j-th entries of rwf
						// and rwg through budw, giving 0 when a list has no entry j.
						switch (dataLabel.rwh())
						{
						case ValueMode.FixedValue:
							num17 = dataLabel.rwd();
							num18 = num17;
							break;
						case ValueMode.Percentage:
							num17 = dataLabel.rwd() * num10 / 100.0;
							num18 = num17;
							break;
						case ValueMode.Custom:
							num17 = ((dataLabel.rwf().Count > j) ? dataLabel.budw(dataLabel.rwf()[j]) : 0.0);
							num18 = ((dataLabel.rwg().Count > j) ? dataLabel.budw(dataLabel.rwg()[j]) : 0.0);
							break;
						}
						// As with the stack height above, a category total of 0 gives offsets of 0.
						num18 = ((num12 == 0.0) ? 0.0 : (num18 * 100.0 / num12));
						num17 = ((num12 == 0.0) ? 0.0 : (num17 * 100.0 / num12));
						// After conversion to a share of the total, each label value becomes a
						// pixel length on the same scale as the stack height.
						y = (float)num17 / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
						y2 = (float)num18 / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
						// The anchor moves from the zero line to the top of the stack. It goes up
						// on screen for positive values, unless the value axis is reversed.
						if (!hsrVar2.aaxo())
						{
							if (num10 < 0.0)
							{
								pointF.Y += num16;
							}
							else
							{
								pointF.Y -= num16;
							}
						}
						else if (num10 < 0.0)
						{
							pointF.Y -= num16;
						}
						else
						{
							pointF.Y += num16;
						}
					}
					if (serie.Equals(series) && !items.GetItem(j).bnrj())
					{
						dataLabel.budw(pointF, y, y2);
					}
				}
				// num19 follows the same direction rule as the label anchor: above the zero line
				// for positive values on a normal axis.
				float num19;
				if (!hsrVar2.aaxo())
				{
					num19 = ((!(num10 < 0.0)) ? (point - num16) : (point + num16));
				}
				else
				{
					num19 = ((!(num10 < 0.0)) ? (point + num16) : (point - num16));
				}
				PointF pointF2 = new PointF((float)num9, num19);
				arrayList6.Add(pointF2);
				indices.Add(j);
				if (serie.Equals(series))
				{
					// When kny is set, the drop fill runs vertically from the point to the given
					// baseline.
					if (num5)
					{
						ShapeDrawing2.FillRegion(graphics, (float)num9, num19, (float)num9, baseline, color);
					}
					// arrayList3 holds the target's marker points in category order, with nulls
					// for missing items.
					arrayList3.Add(pointF2);
					// Points with bnrj set, or failing IsValueInRange against the axis max and
					// min, get no returned label entry.
					if (!items.GetItem(j).bnrj() && IsValueInRange(items.GetItem(j), num4, num3))
					{
						object[] value = new object[4] { num8, j, pointF2, hsrVar };
						arrayList2.Add(value);
					}
				}
			}
			// Only the target series is stroked, and its pen is disposed right after
			// DrawSeriesLines uses it.
			if (serie.Equals(series))
			{
				OutlinePen pen = ShapeDrawing2.aibm(serie.bwyh());
				DrawSeriesLines(graphics, serie, arrayList6, indices, pen, bounds);
				pen.Dispose();
			}
			arrayList4.Add(arrayList6);
		}
		// For each category, this pass reads the collected point lists for the largest and
		// smallest y and for the y of the first and last lists.
		int num20 = 0;
		while (num20 < categoryCount)
		{
			bool flag = false;
			bool flag2 = false;
			float num21 = 0f;
			float y3 = 0f;
			float num22 = 0f;
			bool flag3 = false;
			bool flag4 = false;
			float y4 = 0f;
			float y5 = 0f;
			for (int n = 0; n < arrayList4.Count; n++)
			{
				ArrayList arrayList7 = (ArrayList)arrayList4[n];
				DataPoint2 jld4 = ((ChartSeries3)arrayList5[n]).bwyn().GetItem(num20);
				// Items flagged bnrn or bxpi are left out of both the extremes and the box
				// endpoints. The series is read from arrayList5 at the same position n as its
				// point list.
				if (jld4 != null && (jld4.bnrn() || jld4.bxpi()))
				{
					continue;
				}
				if (arrayList7.Count > num20 && arrayList7[num20] != null)
				{
					PointF pointF3 = (PointF)arrayList7[num20];
					num22 = pointF3.X;
					// y3 ends as the largest y, which is lowest on screen, and y4 as the smallest.
					// flag2 is set only once a second point exists, so a single point draws no
					// fill.
					if (!flag)
					{
						y3 = pointF3.Y;
						flag = true;
					}
					else if (!flag2)
					{
						if (y3 < pointF3.Y)
						{
							y4 = y3;
							y3 = pointF3.Y;
							flag2 = true;
						}
						else
						{
							y4 = pointF3.Y;
							flag2 = true;
						}
					}
					else
					{
						if (y3 < pointF3.Y)
						{
							y3 = pointF3.Y;
						}
						if (y4 > pointF3.Y)
						{
							y4 = pointF3.Y;
						}
					}
					// Up-down bars link the first series to the last of the collected series.
					if (n == 0)
					{
						num21 = pointF3.Y;
						flag3 = true;
					}
					else if (n == arrayList4.Count - 1)
					{
						y5 = pointF3.Y;
						flag4 = true;
					}
				}
			}
			// num22 holds the x of the last point read. The high-low fill is drawn only if
			// FitLabelWithinBounds returns true, and that call may adjust the coordinates through
			// its ref arguments.
			if (series.knz() && flag && flag2 && FitLabelWithinBounds(hsrVar2.aayt(), bounds, ref num22, ref y3, ref num22, ref y4))
			{
				ShapeDrawing2.FillRegion(graphics, num22, y3, num22, y4, color2);
			}
			if (series.kob() && flag3 && flag4)
			{
				// Box width is the slot width shrunk by the knv percentage: 75 px with knv 50
				// gives (int)(75 / 1.5) = 50 px.
				int num23 = (int)(num / (double)(1f + trans));
				RectangleF rect = default(RectangleF);
				// The box always spans from the smaller to the larger y. lines2 formats it when
				// the first series' y is not greater than the last's; otherwise lines does.
				if (num21 <= y5)
				{
					rect.Width = num23;
					rect.Height = y5 - num21;
					rect.X = num22 - rect.Width / 2f;
					rect.Y = num21;
					PaintLabelBackground(graphics, lines2, rect);
				}
				else
				{
					rect.Width = num23;
					rect.Height = num21 - y5;
					rect.X = num22 - rect.Width / 2f;
					rect.Y = y5;
					PaintLabelBackground(graphics, lines, rect);
				}
			}
			num20++;
		}
		// Markers are drawn after the lines, fills and boxes of this series.
		DrawSeriesMarkers(graphics, series, arrayList3, bounds);
		return arrayList2;
	}

	/// <summary>
	/// This is the date-axis variant. Categories are the values from CollectLabelExtents parsed as
	/// integers, and each x comes from how many date units the category lies past the axis minimum.
	/// </summary>
	private static ArrayList LayoutColumns(Canvas graphics, ChartSeries3 series, Rectangle bounds, float baseline)
	{
		ChartContext seriesViewBase = series.bwyd();
		ChartType2[] chartTypes = new ChartType2[2] { ChartType2.Line100PercentStacked, ChartType2.Line100PercentStackedWithDataMarkers };
		AxisGroup axisGroup = series.bwyy();
		SeriesCollection3 axnq = seriesViewBase.axnq();
		int seriesCount = axnq.Count;
		_ = series.knx();
		float trans = series.knv() / 100f;
		ArrayList arrayList = null;
		Axis2 hsrVar = null;
		Axis2 hsrVar2 = null;
		if (axisGroup == AxisGroup.Primary)
		{
			hsrVar = seriesViewBase.axnk();
			hsrVar2 = seriesViewBase.axns();
			// Category values come from the primary or secondary series list matching the axis
			// group.
			arrayList = AxisScaleHelper.CollectLabelExtents((IList)seriesViewBase.axnq().azfl(), series.bwyd().aded());
		}
		else
		{
			hsrVar = seriesViewBase.axnl();
			hsrVar2 = seriesViewBase.axnt();
			arrayList = AxisScaleHelper.CollectLabelExtents((IList)seriesViewBase.axnq().azfm(), series.bwyd().aded());
		}
		float point = 0f;
		if (!hsrVar2.aaxo())
		{
			point = bounds.Y + (float)hsrVar2.aaxw() / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
		}
		else
		{
			point = bounds.Bottom - (float)hsrVar2.aaxw() / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
		}
		double num = hsrVar2.aaya();
		double num2 = hsrVar2.aaxw();
		bool num3 = series.kny();
		BrushStyle2 color = series.bwyq();
		BrushStyle2 color2 = series.bwyr();
		CellFormat3 lines = series.bwyt();
		CellFormat3 lines2 = series.bwyu();
		int count = arrayList.Count;
		DateUnit dateUnit = hsrVar.aaxg();
		int num4 = (int)hsrVar.aaya();
		int num5 = (int)hsrVar.aaxw();
		double num6 = 0.0;
		int num7 = 0;
		// The slot count is the date difference between axis max and min, plus one in centred
		// mode; otherwise it is the bare difference, with a minimum of 1. Example: a difference of
		// 9 gives 10 centred slots, 50 px each across 500 px.
		if (hsrVar.aaxb() || seriesViewBase.addc())
		{
			num7 = AxisPainter.DateDifference(dateUnit, num5, num4, series.bwyd().aded()) + 1;
		}
		else
		{
			num7 = AxisPainter.DateDifference(dateUnit, num5, num4, series.bwyd().aded());
			if (num7 == 0)
			{
				num7 = 1;
			}
		}
		num6 = (double)bounds.Width / (double)num7;
		float num8 = 0f;
		ArrayList arrayList2 = new ArrayList();
		ArrayList arrayList3 = new ArrayList();
		ArrayList arrayList4 = new ArrayList();
		IList arrayList5 = axnq.azfl(axisGroup, chartTypes);
		for (int i = 0; i < arrayList5.Count; i++)
		{
			ChartSeries3 serie = (ChartSeries3)arrayList5[i];
			if ((seriesViewBase.axom() && !serie.Equals(series)) || (!series.kob() && !series.knz() && !serie.Equals(series)))
			{
				continue;
			}
			int num9 = axnq.azfl(serie, axisGroup, chartTypes);
			int num10 = serie.bwzc();
			ArrayList arrayList6 = new ArrayList();
			IntList index = new IntList();
			for (int j = 0; j < count; j++)
			{
				ItemCollection7 items = serie.bwyn();
				// Missing items go to the front of the point list when the category axis is
				// reversed. InsertPointOrdered receives the same reversal flag for real points.
				if (items.GetItem(j) == null)
				{
					if (hsrVar.aaxo())
					{
						arrayList6.Insert(0, null);
						index.Insert(0, j);
					}
					else
					{
						arrayList6.Add(null);
						index.Add(j);
					}
					if (serie.Equals(series))
					{
						arrayList4.Add(null);
					}
					continue;
				}
				// Each category value is snapped to the start of its period before its distance
				// from the axis minimum is measured, so values within one period share an x.
				int num11 = int.Parse(arrayList[j].ToString());
				num11 = AxisPainter.GetPeriodStart(dateUnit, num11, series.bwyd().aded());
				int num12 = AxisPainter.DateDifference(dateUnit, num11, num4, series.bwyd().aded());
				float num13 = (float)(num6 * (double)num12);
				// num8 is the pixel width of one step from the category via AddPeriods with aaxv
				// and aaxu. It keeps the value from the last category processed and later sizes
				// the up-down boxes.
				num8 = (float)(num6 * (double)AxisPainter.DateDifference(dateUnit, AxisPainter.AddPeriods(hsrVar.aaxg(), hsrVar.aaxv(), (int)hsrVar.aaxu(), num11, series.bwyd().aded()), num11, series.bwyd().aded()));
				if (hsrVar.aaxb() || seriesViewBase.addc())
				{
					num13 += (float)(num6 / 2.0);
				}
				float num14 = 0f;
				num14 = ((!hsrVar.aaxo()) ? ((float)bounds.X + num13) : ((float)bounds.X + (float)bounds.Width - num13));
				double num15 = items.GetItem(j).bnrv();
				double num16 = num15;
				double num17 = 0.0;
				if (num15 < 0.0)
				{
					for (int k = 0; k < num9; k++)
					{
						DataPoint2 jld = ((ChartSeries3)arrayList5[k]).bwyn().GetItem(j);
						if (jld != null)
						{
							double num18 = jld.bnrv();
							if (num18 < 0.0)
							{
								num16 += num18;
							}
						}
					}
				}
				else
				{
					for (int l = 0; l < num9; l++)
					{
						DataPoint2 jld2 = ((ChartSeries3)arrayList5[l]).bwyn().GetItem(j);
						if (jld2 != null)
						{
							double num19 = jld2.bnrv();
							if (num19 > 0.0)
							{
								num16 += num19;
							}
						}
					}
				}
				for (int m = 0; m < arrayList5.Count; m++)
				{
					DataPoint2 jld3 = ((ChartSeries3)arrayList5[m]).bwyn().GetItem(j);
					if (jld3 != null)
					{
						double num20 = jld3.bnrv();
						num17 += Math.Abs(num20);
					}
				}
				float num21 = ((num17 == 0.0) ? 0f : ((float)Math.Abs(num16) * 100f / (float)num17 / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height));
				DataLabel3 dataLabel = series.bwyf();
				// Unlike the text-axis overload, label work here happens only for the target
				// series.
				if (dataLabel != null && dataLabel.rwe() != LabelMode2.None && serie.Equals(series))
				{
					PointF pointF = new PointF(num14, point);
					double num22 = 0.0;
					double num23 = 0.0;
					float y = 0f;
					float y2 = 0f;
					if (dataLabel != null && !items.GetItem(j).bnrj())
					{
						switch (dataLabel.rwh())
						{
						case ValueMode.FixedValue:
							num22 = dataLabel.rwd();
							num23 = num22;
							break;
						case ValueMode.Percentage:
							num22 = dataLabel.rwd() * num15 / 100.0;
							num23 = num22;
							break;
						case ValueMode.Custom:
							num22 = ((dataLabel.rwf().Count > j) ? dataLabel.budw(dataLabel.rwf()[j]) : 0.0);
							num23 = ((dataLabel.rwg().Count > j) ? dataLabel.budw(dataLabel.rwg()[j]) : 0.0);
							break;
						}
						num23 = ((num17 == 0.0) ? 0.0 : (num23 * 100.0 / num17));
						num22 = ((num17 == 0.0) ? 0.0 : (num22 * 100.0 / num17));
						y = (float)num22 / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
						y2 = (float)num23 / (float)(hsrVar2.aaxw() - hsrVar2.aaya()) * bounds.Height;
						if (!hsrVar2.aaxo())
						{
							if (num15 < 0.0)
							{
								pointF.Y += num21;
							}
							else
							{
								pointF.Y -= num21;
							}
						}
						else if (num15 < 0.0)
						{
							pointF.Y -= num21;
						}
						else
						{
							pointF.Y += num21;
						}
					}
					if (serie.Equals(series) && !items.GetItem(j).bnrj())
					{
						dataLabel.budw(pointF, y, y2);
					}
				}
				float num24;
				if (!hsrVar2.aaxo())
				{
					num24 = ((!(num15 < 0.0)) ? (point - num21) : (point + num21));
				}
				else
				{
					num24 = ((!(num15 < 0.0)) ? (point + num21) : (point - num21));
				}
				PointF pointF2 = new PointF(num14, num24);
				ChartGeometry.InsertPointOrdered(pointF2, arrayList6, index, j, hsrVar.aaxo());
				if (serie.Equals(series))
				{
					if (num3)
					{
						ShapeDrawing2.FillRegion(graphics, num14, num24, num14, baseline, color);
					}
					// Here, points with bnrj set put null into the marker list instead of their
					// point.
					if (!items.GetItem(j).bnrj())
					{
						arrayList4.Add(pointF2);
					}
					else
					{
						arrayList4.Add(null);
					}
					if (!items.GetItem(j).bnrj() && IsValueInRange(items.GetItem(j), num2, num))
					{
						object[] value = new object[4] { num10, j, pointF2, hsrVar };
						arrayList2.Add(value);
					}
				}
			}
			if (serie.Equals(series))
			{
				OutlinePen pen = ShapeDrawing2.aibm(serie.bwyh());
				DrawSeriesLines(graphics, serie, arrayList6, index, pen, bounds);
				pen.Dispose();
			}
			arrayList3.Add(arrayList6);
		}
		int num25 = 0;
		while (num25 < count)
		{
			bool flag = false;
			bool flag2 = false;
			float y3 = 0f;
			float y4 = 0f;
			float x = 0f;
			bool flag3 = false;
			bool flag4 = false;
			float y6 = 0f;
			float y7 = 0f;
			for (int n = 0; n < arrayList3.Count; n++)
			{
				ArrayList arrayList7 = (ArrayList)arrayList3[n];
				DataPoint2 jld4 = ((ChartSeries3)arrayList5[n]).bwyn().GetItem(num25);
				if (jld4 != null && (jld4.bnrn() || jld4.bxpi()))
				{
					continue;
				}
				if (arrayList7.Count > num25 && arrayList7[num25] != null)
				{
					PointF pointF3 = (PointF)arrayList7[num25];
					x = pointF3.X;
					if (!flag)
					{
						y3 = pointF3.Y;
						flag = true;
					}
					else if (!flag2)
					{
						if (y3 < pointF3.Y)
						{
							y4 = y3;
							y3 = pointF3.Y;
							flag2 = true;
						}
						else
						{
							y4 = pointF3.Y;
							flag2 = true;
						}
					}
					else
					{
						if (y3 < pointF3.Y)
						{
							y3 = pointF3.Y;
						}
						if (y4 > pointF3.Y)
						{
							y4 = pointF3.Y;
						}
					}
					if (n == 0)
					{
						y6 = pointF3.Y;
						flag3 = true;
					}
					else if (n == arrayList3.Count - 1)
					{
						y7 = pointF3.Y;
						flag4 = true;
					}
				}
			}
			if (series.knz() && flag && flag2 && FitLabelWithinBounds(hsrVar2.aayt(), bounds, ref x, ref y3, ref x, ref y4))
			{
				ShapeDrawing2.FillRegion(graphics, x, y3, x, y4, color2);
			}
			if (series.kob() && flag3 && flag4)
			{
				// Box width uses the step width num8 instead of the slot width, shrunk by the same
				// knv percentage.
				int num26 = (int)(num8 / (float)(1.0 + (double)trans));
				RectangleF rect = default(RectangleF);
				if (y6 <= y7)
				{
					rect.Width = num26;
					rect.Height = y7 - y6;
					rect.X = x - rect.Width / 2f;
					rect.Y = y6;
					PaintLabelBackground(graphics, lines2, rect);
				}
				else
				{
					rect.Width = num26;
					rect.Height = y6 - y7;
					rect.X = x - rect.Width / 2f;
					rect.Y = y7;
					PaintLabelBackground(graphics, lines, rect);
				}
			}
			num25++;
		}
		DrawSeriesMarkers(graphics, series, arrayList4, bounds);
		return arrayList2;
	}

	/// <summary>
	/// Draws one segment per category and series through AppendSegment, each offset along the
	/// category axis by its series index. All label texts are then placed in one call at the end.
	/// </summary>
	internal static void DrawLineSeries(Canvas graphics, ChartContext seriesView, float depth, double crossValue, int categoryCount)
	{
		SeriesCollection3 axnq = seriesView.axnq();
		int count = axnq.Count;
		Axis2 valueAxis = seriesView.axns();
		Axis2 categoryAxis = seriesView.axnk();
		// Date category axes go to DrawBarSeries, which positions categories by date difference.
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			DrawBarSeries(graphics, seriesView, depth, crossValue);
			return;
		}
		ArrayList arrayList2 = new ArrayList();
		// When aaxl is set, max, min and crossValue all go through SafeLog10, so the length
		// formula below works on one scale.
		double num = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double num2 = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		crossValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(crossValue) : crossValue);
		// num3 is the plot width per category and num4 the width per series from awks. num6 is the
		// gap, adcv percent of num4, and half of it leads each category.
		float num3 = seriesView.axnw().awkx() / (float)categoryCount;
		float num4 = seriesView.axnw().awks(false, categoryCount, count);
		float num5 = seriesView.axnw().awlb();
		float num6 = num4 * (float)seriesView.adcv() / 100f;
		double segmentState = 1.0;
		for (int i = 0; i < categoryCount; i++)
		{
			int num7 = i;
			// When addg exceeds 180, categories and series are walked in reverse. This changes
			// only the drawing order; positions still come from num7 and num8.
			if (seriesView.addg() > 180)
			{
				num7 = categoryCount - 1 - i;
			}
			IList list = axnq.azft();
			for (int j = 0; j < list.Count; j++)
			{
				int num8 = j;
				if (seriesView.addg() > 180)
				{
					num8 = list.Count - 1 - j;
				}
				ChartSeries3 serie = (ChartSeries3)list[num8];
				int num9 = serie.bwzc();
				float num10 = (float)num8 * num4;
				// Example: num3 = 100, num4 = 20, num6 = 10, category 2, series 1 gives 200 + 5 +
				// 20 = 225, before the awkv shift.
				float num11 = num3 * (float)num7 + num6 / 2f + num10;
				num11 = seriesView.axnw().awkv() + num11;
				ItemCollection7 items = serie.bwyn();
				int num12 = num7;
				// A reversed category axis reads data from the other end, so position num7 shows
				// item categoryCount - 1 - num7.
				if (categoryAxis.aaxo())
				{
					num12 = categoryCount - 1 - num7;
				}
				DataPoint2 dataPoint = items.GetItem(num12);
				if (dataPoint != null && !dataPoint.bnrj() && !dataPoint.bxpi())
				{
					double num13 = valueAxis.bnuk(dataPoint.bnrv());
					// This is the signed length from the cross value to the value: cross 0, value
					// 25, range 0..100 and awkz 200 give -50. A reversed value axis flips the
					// sign.
					float num14 = (float)((crossValue - num13) / (num - num2) * (double)seriesView.axnw().awkz());
					if (valueAxis.aaxo())
					{
						num14 = 0f - num14;
					}
					// segmentState is passed by reference and shared by every call in this method,
					// so AppendSegment can carry state from one segment to the next.
					AppendSegment(graphics, dataPoint, seriesView, num11, num4, num5, depth, num14, double.NaN, ref segmentState);
					PointF item = ComputeLabelPoint(seriesView, num11, num4, depth, num14);
					// Label entries pair the series' bwzc index with the data index, not the drawn
					// position.
					object[] value = new object[3] { num9, num12, item };
					arrayList2.Add(value);
				}
			}
		}
		PlaceLabelTexts(graphics, seriesView, arrayList2);
	}

	/// <summary>
	/// This is the date-axis counterpart of DrawLineSeries. It lays out date-difference + 1 slots
	/// between axis min and max, and each category sits in the slot of its period start.
	/// </summary>
	private static void DrawBarSeries(Canvas graphics, ChartContext seriesView, float depth, double crossValue)
	{
		Axis2 valueAxis = seriesView.axns();
		Axis2 categoryAxis = seriesView.axnk();
		SeriesCollection3 axnq = seriesView.axnq();
		int count = axnq.Count;
		ArrayList arrayList = new ArrayList();
		int num = (int)categoryAxis.aaxw();
		int num2 = (int)categoryAxis.aaya();
		DateUnit dateUnit = categoryAxis.aaxg();
		// Example: a difference of 11 gives 12 slots, and awkx 480 then gives 40 px per slot.
		int num3 = AxisPainter.DateDifference(dateUnit, num, num2, seriesView.aded()) + 1;
		float num4 = seriesView.axnw().awkx() / (float)num3;
		double num5 = ((!valueAxis.aaxl()) ? valueAxis.aaxw() : ExportHelper.SafeLog10(valueAxis.aaxw()));
		double num6 = ((!valueAxis.aaxl()) ? valueAxis.aaya() : ExportHelper.SafeLog10(valueAxis.aaya()));
		crossValue = ((!valueAxis.aaxl()) ? crossValue : ExportHelper.SafeLog10(crossValue));
		float num7 = seriesView.axnw().awks(false, num3, count);
		float num8 = seriesView.axnw().awlb();
		float num9 = num7 * (float)seriesView.adcv() / 100f;
		ArrayList barSeries = AxisScaleHelper.CollectLabelExtents((IList)seriesView.axnq().azfl(), seriesView.aded());
		int count2 = barSeries.Count;
		for (int i = 0; i < count2; i++)
		{
			int num10 = i;
			if (seriesView.addg() > 180)
			{
				num10 = count2 - 1 - i;
			}
			int num11 = int.Parse(barSeries[num10].ToString());
			num11 = AxisPainter.GetPeriodStart(dateUnit, num11, seriesView.aded());
			int num12 = AxisPainter.DateDifference(dateUnit, num11, num2, seriesView.aded());
			float num14 = (float)((double)num4 * (double)num12);
			num14 += seriesView.axnw().awkv() + num9 / 2f;
			IList iList = axnq.azft();
			int count3 = iList.Count;
			// segmentState restarts at 1.0 for each category here, whereas DrawLineSeries keeps
			// one value across all calls.
			double segmentState = 1.0;
			for (int j = 0; j < count3; j++)
			{
				int num17 = j;
				if (seriesView.addg() > 180)
				{
					num17 = count3 - 1 - j;
				}
				ChartSeries3 serie = (ChartSeries3)iList[num17];
				int num18 = serie.bwzc();
				float num19 = (float)num17 * num7;
				float num20 = num14 + num19;
				ItemCollection7 items = serie.bwyn();
				int num21 = num10;
				if (categoryAxis.aaxo())
				{
					// Reversed category axes map through count2, the number of category values
					// found, not through the slot count.
					num21 = count2 - 1 - num10;
				}
				DataPoint2 dataPoint = items.GetItem(num21);
				if (dataPoint != null && !dataPoint.bnrj() && !dataPoint.bxpi())
				{
					double num22 = valueAxis.bnuk(dataPoint.bnrv());
					float num23 = (float)((crossValue - num22) / (num5 - num6) * (double)seriesView.axnw().awkz());
					if (valueAxis.aaxo())
					{
						num23 = 0f - num23;
					}
					AppendSegment(graphics, dataPoint, seriesView, num20, num7, num8, depth, num23, double.NaN, ref segmentState);
					PointF item = ComputeLabelPoint(seriesView, num20, num7, depth, num23);
					object[] value = new object[3] { num18, num21, item };
					arrayList.Add(value);
				}
			}
		}
		PlaceLabelTexts(graphics, seriesView, arrayList);
	}

	/// <summary>
	/// Draws stacked segments per category. ClampStackedValues supplies each value and its
	/// cumulative end, which become a start and width along the value axis from basePosition.
	/// Segments are sorted with InsertSorted, then appended and labelled one category at a time.
	/// </summary>
	internal static void DrawPointSeries(Canvas graphics, ChartContext seriesView, double crossValue, int categoryCount)
	{
		SeriesCollection3 axnq = seriesView.axnq();
		Axis2 valueAxis = seriesView.axns();
		Axis2 categoryAxis = seriesView.axnk();
		ArrayList stackList = axnq.azft();
		// Sign pattern 1 measures from the axis minimum and 2 from the axis maximum, so stacks
		// grow from that end; any other pattern keeps offset 0.
		int signPattern = AxisScaleHelper.GetSignPattern(stackList, valueAxis);
		double offset = 0.0;
		if (signPattern == 1)
		{
			offset = valueAxis.aaya();
		}
		else if (signPattern == 2)
		{
			offset = valueAxis.aaxw();
		}
		float basePosition = 0f;
		// basePosition is the pixel of the offset value, measured back from awkw by its share of
		// the range. Example: min -50, max 50, offset 0, awkw 300, awkz 200 on a normal axis gives
		// 300 - 0.5 * 200 = 200.
		if (seriesView.axns().aaxo())
		{
			basePosition = seriesView.axnw().awkw() - (float)Math.Abs((valueAxis.aaxw() - offset) / (float)(valueAxis.aaxw() - valueAxis.aaya())) * seriesView.axnw().awkz();
		}
		else
		{
			basePosition = seriesView.axnw().awkw() - (float)Math.Abs((valueAxis.aaya() - offset) / (float)(valueAxis.aaxw() - valueAxis.aaya())) * seriesView.axnw().awkz();
		}
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			LayoutBarLabels(graphics, seriesView, basePosition, crossValue, signPattern, offset);
			return;
		}
		ArrayList arrayList = new ArrayList();
		float left = seriesView.axnw().awkx() / (float)categoryCount;
		double num = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double num2 = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		crossValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(crossValue) : crossValue);
		float num3 = seriesView.axnw().awks(false, categoryCount, 1);
		float num4 = seriesView.axnw().awlb();
		float num5 = num3 * (float)seriesView.adcv() / 100f;
		for (int r2 = 0; r2 < categoryCount; r2++)
		{
			int num6 = r2;
			if (seriesView.addg() > 180)
			{
				num6 = categoryCount - 1 - r2;
			}
			// top is the category's position along the category axis: its slot plus half the gap.
			float top = seriesView.axnw().awkv() + left * (float)num6 + num5 / 2f;
			ArrayList arrayList2 = new ArrayList();
			for (int j = 0; j < stackList.Count; j++)
			{
				ChartSeries3 stackedSeries = (ChartSeries3)stackList[j];
				int num8 = stackedSeries.bwzc();
				ItemCollection7 items = stackedSeries.bwyn();
				int num7 = num6;
				if (categoryAxis.aaxo())
				{
					num7 = categoryCount - 1 - num7;
				}
				DataPoint2 dataPoint = items.GetItem(num7);
				int num9 = j;
				if (dataPoint == null || dataPoint.bnrj() || dataPoint.bxpi())
				{
					continue;
				}
				double num10 = dataPoint.bnrv();
				// Only values for which ClampStackedValues returns true are drawn; it may change
				// num10 and returns the cumulative end in num11.
				if (ChartGeometry.ClampStackedValues(ref num10, out var num11, (IList)stackList, num9, num7, valueAxis.aaxw(), valueAxis.aaya()))
				{
					// Only the first series has the offset taken off its own length; the
					// cumulative end always has it removed in num13.
					if (signPattern == 1 && j == 0)
					{
						num10 -= offset;
					}
					else if (signPattern == 2 && j == 0)
					{
						num10 -= offset;
					}
					// num12 is the segment length and num13 the stack end's distance from the
					// offset, both in pixels. start is placed so the segment ends exactly num13
					// from basePosition.
					float num12 = (float)(num10 / (num - num2) * (double)seriesView.axnw().awkz());
					float num13 = (float)((num11 - offset) / (num - num2) * (double)seriesView.axnw().awkz());
					float start;
					if (valueAxis.aaxo())
					{
						start = basePosition + (num13 - num12);
					}
					else
					{
						start = basePosition - (num13 - num12);
						num12 = 0f - num12;
					}
					float num14 = start + num12;
					// Start and end are clamped to the plot span [awkw - awkz, awkw]. Width is end
					// minus start, so it is negative on a normal axis, where segments grow upward.
					if (start > seriesView.axnw().awkw())
					{
						start = seriesView.axnw().awkw();
					}
					if (start < seriesView.axnw().awkw() - seriesView.axnw().awkz())
					{
						start = seriesView.axnw().awkw() - seriesView.axnw().awkz();
					}
					if (num14 > seriesView.axnw().awkw())
					{
						num14 = seriesView.axnw().awkw();
					}
					if (num14 < seriesView.axnw().awkw() - seriesView.axnw().awkz())
					{
						num14 = seriesView.axnw().awkw() - seriesView.axnw().awkz();
					}
					float width = num14 - start;
					object[] array = new object[5] { dataPoint, top, start, width, num11 };
					// Segments are kept sorted by value through InsertSorted and appended only
					// after all series of the category, so drawing follows that order, not series
					// order.
					InsertSorted(num10, array, arrayList2, valueAxis);
					PointF item = ComputeArcPoint(seriesView, top, num3, num4, start, width);
					object[] value = new object[3] { num8, num7, item };
					arrayList.Add(value);
				}
			}
			DataPoint2 jld2;
			// val3 restarts at 1.0 for each category and is shared by that category's
			// AppendSegment calls.
			double val3 = 1.0;
			for (int k = 0; k < arrayList2.Count; k++)
			{
				object[] objArray = (object[])arrayList2[k];
				jld2 = (DataPoint2)objArray[0];
				AppendSegment(graphics, jld2, seriesView, (float)objArray[1], num3, num4, (float)objArray[2], (float)objArray[3], (double)objArray[4], ref val3);
			}
			arrayList2.Clear();
			// Labels are placed and both lists cleared per category, so each PlaceLabelTexts call
			// sees only that category's points.
			PlaceLabelTexts(graphics, seriesView, arrayList);
			arrayList.Clear();
		}
	}
}
