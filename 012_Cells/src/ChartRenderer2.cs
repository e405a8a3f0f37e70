/*
 * Paints the bubbles of one series and widens axis ranges so the data plus a bubble-radius margin
 * fit. BuildSeriesPoints maps each point's X and Y through the series' axis pair, using log10 when
 * the axis flag aaxl is set and mirroring when aaxo is set. It then draws the point's error bars
 * and calls DrawBubble. Bubble radii are scaled against the largest value that GetMaxBubbleSize
 * finds over all bubble series. DrawAxisTicks runs separately: it takes the data extent from
 * GetValueRange and turns the largest bubble radius into axis units. It may then add a major unit
 * at either end or double the major unit, rebuild the label list and write the result back to the
 * axis.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal struct ChartRenderer2
{
	/// <summary>
	/// Returns one object[] per drawn bubble, holding the series' bwzc() value, the point index,
	/// the pixel centre and the X axis. Only indices below cascount are visited. A point is left
	/// out when it is null, flagged by bnrj or bnrl, outside either axis range, or refused by
	/// DrawBubble. leftTop is the pixel row where the Y value maxtemp sits, and other values are
	/// offset from it.
	/// </summary>
	internal static ArrayList BuildSeriesPoints(Canvas g, ChartSeries3 chartPlot, Rectangle area, float leftTop, double maxtemp, int cascount)
	{
		// The GraphicsState captured here is handed back to g.lpn after the loop, bracketing the
		// lpz and lpr calls.
		GraphicsState state = g.lpx();
		g.lpz();
		g.lpr(area);
		ChartContext chartArea = chartPlot.bwyd();
		Axis2 xValueAxis;
		Axis2 yValueAxis;
		// Secondary-group series use the axnk/axns pair, and every other group uses axnl/axnt.
		if (chartPlot.bwyy() == AxisGroup.Secondary)
		{
			xValueAxis = chartArea.axnk();
			yValueAxis = chartArea.axns();
		}
		else
		{
			xValueAxis = chartArea.axnl();
			yValueAxis = chartArea.axnt();
		}
		SeriesCollection3 seriesColl = chartArea.axnq();
		// On a log axis the limits, the baseline maxtemp and each point value all go through
		// SafeLog10, so later subtraction and scaling happen in log space.
		double yMin = (yValueAxis.aaxl() ? ExportHelper.SafeLog10(yValueAxis.aaya()) : yValueAxis.aaya());
		double yMax = (yValueAxis.aaxl() ? ExportHelper.SafeLog10(yValueAxis.aaxw()) : yValueAxis.aaxw());
		if (yValueAxis.aaxl())
		{
			maxtemp = ExportHelper.SafeLog10(maxtemp);
		}
		double xMin = (xValueAxis.aaxl() ? ExportHelper.SafeLog10(xValueAxis.aaya()) : xValueAxis.aaya());
		double xMax = (xValueAxis.aaxl() ? ExportHelper.SafeLog10(xValueAxis.aaxw()) : xValueAxis.aaxw());
		ArrayList arrayList = new ArrayList();
		// Pixels per X unit: a width of 200 with xMin 0 and xMax 50 gives 4.
		double xScale = area.Width / (xMax - xMin);
		// This is taken over every bubble series in the collection, not just this one, so bubbles
		// of different series share one size scale.
		double maxBubbleSize = GetMaxBubbleSize(seriesColl);
		int pointCount = chartPlot.bwzc();
		ItemCollection7 ptColl = chartPlot.bwyn();
		for (int i = 0; i < cascount; i++)
		{
			DataPoint2 point = ptColl.GetItem(i);
			if (point == null || point.bnrj() || point.bnrl())
			{
				continue;
			}
			double xValue = (xValueAxis.aaxl() ? ExportHelper.SafeLog10(point.bnrp()) : point.bnrp());
			double yValue = (yValueAxis.aaxl() ? ExportHelper.SafeLog10(point.bnrv()) : point.bnrv());
			// The comparisons use the possibly logged values, so a point lying exactly on a limit
			// is still drawn.
			if (yValue > yMax || yValue < yMin || xValue > xMax || xValue < xMin)
			{
				continue;
			}
			double pixelX = (float)xScale * (xValue - xMin);
			// With xScale 4, area.X 10 and xValue 20, the offset is 80. That gives pixel 90, or 10
			// + 200 - 80 = 130 when aaxo mirrors the axis.
			if (xValueAxis.aaxo())
			{
				pixelX = area.X + area.Width - pixelX;
			}
			else
			{
				pixelX = area.X + pixelX;
			}
			double pixelY = leftTop;
			// Pixel distance from the baseline row. With yMin 0, yMax 100, a height of 200,
			// maxtemp 0 and yValue 25 it is 50, so the point lands 50 pixels above leftTop, or
			// below it on a mirrored axis.
			double offset = (yValue - maxtemp) / (yMax - yMin) * area.Height;
			DataLabel3 errorBarsX = chartPlot.bwyg();
			PointF anchor = new PointF((float)pixelX, leftTop);
			if (!yValueAxis.aaxo())
			{
				anchor.Y -= (float)offset;
			}
			else
			{
				anchor.Y += (float)offset;
			}
			double plus = 0.0;
			double minus = 0.0;
			float plusLength = 0f;
			float minusLength = 0f;
			// Fixed applies rwd to both sides, and Percentage takes rwd percent of the raw,
			// unlogged X value. Custom reads per-point amounts from the rwf and rwg lists, using 0
			// when a list is shorter than the point index. For example, Percentage 10 with X 20
			// gives 2 units, which is 8 pixels at xScale 4.
			if (errorBarsX != null)
			{
				switch (errorBarsX.rwh())
				{
				case ValueMode.Fixed:
					plus = errorBarsX.rwd();
					minus = plus;
					break;
				case ValueMode.Percentage:
					plus = errorBarsX.rwd() * point.bnrp() / 100.0;
					minus = plus;
					break;
				case ValueMode.Custom:
					plus = ((errorBarsX.rwf().Count > i) ? errorBarsX.budw(errorBarsX.rwf()[i]) : 0.0);
					minus = ((errorBarsX.rwg().Count > i) ? errorBarsX.budw(errorBarsX.rwg()[i]) : 0.0);
					break;
				}
				// The amounts are turned into pixels with the axis ratio, and on a log axis the
				// amounts themselves are not logged.
				plusLength = (float)(plus / (xMax - xMin) * area.Width);
				minusLength = (float)(minus / (xMax - xMin) * area.Width);
				errorBarsX.budw(anchor, plusLength, minusLength);
			}
			DataLabel3 errorBarsY = chartPlot.bwyf();
			plus = 0.0;
			minus = 0.0;
			plusLength = 0f;
			minusLength = 0f;
			// Uses the same three modes as the X bars, based on the Y value and the area height.
			if (errorBarsY != null)
			{
				switch (errorBarsY.rwh())
				{
				case ValueMode.Fixed:
					plus = errorBarsY.rwd();
					minus = plus;
					break;
				case ValueMode.Percentage:
					plus = errorBarsY.rwd() * point.bnrv() / 100.0;
					minus = plus;
					break;
				case ValueMode.Custom:
					plus = ((errorBarsY.rwf().Count > i) ? errorBarsY.budw(errorBarsY.rwf()[i]) : 0.0);
					minus = ((errorBarsY.rwg().Count > i) ? errorBarsY.budw(errorBarsY.rwg()[i]) : 0.0);
					break;
				}
				plusLength = (float)plus / (float)(yMax - yMin) * area.Height;
				minusLength = (float)minus / (float)(yMax - yMin) * area.Height;
				errorBarsY.budw(anchor, plusLength, minusLength);
			}
			// pixelY repeats the anchor's vertical placement, so the bubble centre matches the
			// error-bar anchor.
			if (!yValueAxis.aaxo())
			{
				pixelY -= offset;
			}
			else
			{
				pixelY += offset;
			}
			PointF center = new PointF((float)pixelX, (float)pixelY);
			float value = 0f;
			// The largest allowed radius passed here is the shorter side of the area divided by
			// eight, truncated to an int.
			if (DrawBubble(g, center, chartPlot, point, maxBubbleSize, (int)GetMarkerSize(area), ref value))
			{
				object[] citem = new object[4] { pointCount, i, center, xValueAxis };
				// Only drawn points receive their diameter in bxon; skipped points keep their
				// earlier value.
				point.bxon = value;
				arrayList.Add(citem);
			}
		}
		g.lpn(state);
		return arrayList;
	}

	/// <summary>
	/// Returns false and draws nothing when the size value bnsa is zero, or when it is negative
	/// while kot is off. With kot on, a negative size is drawn from its absolute value. A bubble
	/// equal to maxvalue gets radius sizes before the koq percentage is applied.
	/// </summary>
	private static bool DrawBubble(Canvas g, PointF pointToPix, ChartSeries3 chartPlot, DataPoint2 pt, double maxvalue, int sizes, ref float resultWidth)
	{
		double num = pt.bnsa();
		float scale = chartPlot.koq() / 100f;
		ScaleKind scaleKind = chartPlot.kov();
		bool showNegative = chartPlot.kot();
		if (num == 0.0)
		{
			return false;
		}
		if (showNegative)
		{
			num = Math.Abs(num);
		}
		else if (num < 0.0)
		{
			return false;
		}
		double num2;
		double radius;
		// Area scaling gives radius = sizes * sqrt(num / maxvalue), so with sizes 25, maxvalue 100
		// and num 25 the radius is 12.5. The linear branch gives num * sizes / maxvalue, which is
		// 6.25 for the same inputs.
		if (scaleKind == ScaleKind.Area)
		{
			num2 = 3.1415926535897931 * Math.Pow(sizes, 2.0) / maxvalue;
			radius = Math.Sqrt(num * num2 / 3.1415926535897931);
		}
		else
		{
			num2 = 2 * sizes / maxvalue;
			radius = num * num2 / 2.0;
		}
		// koq is a percentage: 100 keeps the radius and 50 halves it.
		radius *= scale;
		RectangleF rectangleF = new RectangleF(pointToPix.X - (float)radius, pointToPix.Y - (float)radius, 2f * (float)radius, 2f * (float)radius);
		// Stores the centre and the radius, not the diameter, on the point.
		pt.bxox(new RectangleF(pointToPix.X, pointToPix.Y, (float)radius, (float)radius));
		if (pt.bxpa().bcgp() != FillKind.None)
		{
			// Checks the original sign: a negative size that got here through kot is filled white
			// instead of with the point's fill.
			if (pt.bnsa() > 0.0)
			{
				using Brush brush = BrushFactory.bvjk(pt.bxpa(), rectangleF);
				g.lpn(brush, rectangleF);
			}
			else
			{
				using SolidBrush brush2 = new SolidBrush(Color.White);
				g.lpn(brush2, rectangleF);
			}
		}
		using (OutlinePen pen = ShapeDrawing2.aibm(pt.bxpb()))
		{
			g.lpn(pen, rectangleF);
		}
		resultWidth = rectangleF.Width;
		return true;
	}

	/// <summary>
	/// Returns the largest size value among non-null points not flagged by bnrj in Bubble and
	/// Bubble3D series, taking absolute values where a series has kot on. Because it starts at 0,
	/// the result is never negative, and it is 0 when no positive value exists.
	/// </summary>
	private static double GetMaxBubbleSize(SeriesCollection3 seriesColl)
	{
		double num = 0.0;
		for (int i = 0; i < seriesColl.Count; i++)
		{
			ChartSeries3 series = seriesColl.azfl(i);
			bool propertyValue = series.kot();
			if (series.knr() != ChartType2.Bubble && series.knr() != ChartType2.Bubble3D)
			{
				continue;
			}
			ItemCollection7 ptColl = series.bwyn();
			for (int j = 0; j < ptColl.Count; j++)
			{
				DataPoint2 point = ptColl.GetItem(j);
				if (point != null && !point.bnrj())
				{
					double num2 = point.bnsa();
					if (propertyValue)
					{
						num2 = Math.Abs(num2);
					}
					if (num < num2)
					{
						num = num2;
					}
				}
			}
		}
		return num;
	}

	internal static float GetMarkerSize(Rectangle rc)
	{
		return GetMarkerSize(new RectangleF(rc.X, rc.Y, rc.Width, rc.Height));
	}

	/// <summary>
	/// Returns the shorter side divided by eight, so a 400 by 240 area gives 30.
	/// </summary>
	internal static float GetMarkerSize(RectangleF rc)
	{
		return ((rc.Width > rc.Height) ? rc.Height : rc.Width) / 8f;
	}

	/// <summary>
	/// Works on the axnk/axns pair of the first series' context, so seriesColl must not be empty.
	/// The extend flags allow one major unit to be added at an end the data reaches. The rebuild
	/// flags allow the major unit to be doubled when there are more than 11 labels. The minor flags
	/// set the minor unit to a fifth of the major. An axis is changed only when it is not
	/// logarithmic.
	/// </summary>
	internal static void DrawAxisTicks(Canvas g, SeriesCollection3 seriesColl, Rectangle chartArea, int pointCount, bool rebuildXMajor, bool setXMinor, bool extendXMax, bool extendXMin, bool rebuildYMajor, bool setYMinor, bool extendYMax, bool extendYMin)
	{
		ChartContext context = seriesColl.azfl(0).bwyd();
		Axis2 xValueAxis = context.axnk();
		Axis2 yValueAxis = context.axns();
		double yMin = (yValueAxis.aaxl() ? ExportHelper.SafeLog10(yValueAxis.aaya()) : yValueAxis.aaya());
		double yMax = (yValueAxis.aaxl() ? ExportHelper.SafeLog10(yValueAxis.aaxw()) : yValueAxis.aaxw());
		double yMajor = (yValueAxis.aaxl() ? ExportHelper.SafeLog10(yValueAxis.aaxu()) : yValueAxis.aaxu());
		double xMin = (xValueAxis.aaxl() ? ExportHelper.SafeLog10(xValueAxis.aaya()) : xValueAxis.aaya());
		double xMax = (xValueAxis.aaxl() ? ExportHelper.SafeLog10(xValueAxis.aaxw()) : xValueAxis.aaxw());
		double xMajor = (xValueAxis.aaxl() ? ExportHelper.SafeLog10(xValueAxis.aaxu()) : xValueAxis.aaxu());
		// These seeds for the data extent are half the axis span, and they stay only if
		// GetValueRange finds no qualifying point.
		double maxX = (xMax - xMin) / 2.0;
		double minX = maxX;
		double maxY = (yMax - yMin) / 2.0;
		double minY = maxY;
		GetValueRange(seriesColl, pointCount, ref maxX, ref minX, ref maxY, ref minY);
		// The largest bubble radius in pixels at the first series' koq scale, matching what
		// DrawBubble draws.
		double markerSize = GetMarkerSize(chartArea);
		float scale = seriesColl.azfl(0).koq() / 100f;
		markerSize *= scale;
		// Converts the margin to axis units: a markerSize of 30, a span of 100 and a width of 600
		// give 5.
		double xMargin = markerSize * (xMax - xMin) / chartArea.Width;
		double yMargin = markerSize * (yMax - yMin) / chartArea.Height;
		if (!yValueAxis.aaxl())
		{
			// aaur runs from the top label at index 0 down to the bottom label at the end. That is
			// why new minima are appended and new maxima are inserted at 0.
			ArrayList yLabels = yValueAxis.aaur;
			bool flag = false;
			if (extendYMin && minY - yMargin <= yMin)
			{
				yMin = ExportHelper.SubtractPrecise(yMin, yMajor);
				yLabels.Add(yMin);
				// The margin is recomputed here because the span has just grown.
				yMargin = markerSize * (yMax - yMin) / chartArea.Height;
				flag = true;
			}
			if (extendYMax && maxY + yMargin >= yMax)
			{
				yMax = ExportHelper.AddPrecise(yMax, yMajor);
				yLabels.Insert(0, yMax);
				yMargin = markerSize * (yMax - yMin) / chartArea.Height;
				flag = true;
			}
			// Rebuilds only when the data plus margin comes within 0.35 of a major unit of an end
			// label; a major unit of 10 gives a limit of 3.5.
			if (rebuildYMajor && yValueAxis.aaur.Count > 11)
			{
				double limit = yMajor * 0.35;
				if (minY - yMargin - (double)yLabels[yLabels.Count - 1] < limit || (double)yLabels[0] - (maxY + yMargin) < limit)
				{
					flag = true;
					yMajor *= 2.0;
					double first = (double)yLabels[0];
					double last = (double)yLabels[yLabels.Count - 1];
					double step = yMajor;
					int digits = ExportHelper.CountSignificantDecimals(step);
					yLabels.Clear();
					// first and last are the old top and bottom labels, and the mode picks which
					// end the new ticks are counted from.
					int mode = GetTickMode(extendYMax, extendYMin, first, last);
					if (mode == 1)
					{
						// Counts down until one tick at or below last has been added. For example,
						// first 100, last 0 and step 40 give 100, 60, 20, -20. Each tick is
						// rounded to the step's decimal count before the next step is taken.
						for (double tick = first; tick > last || ExportHelper.SubtractPrecise(last, tick) < step; tick -= step)
						{
							tick = ExportHelper.RoundToSignificant(tick, digits);
							yLabels.Add(tick);
						}
					}
					else if (mode == 2)
					{
						// Counts up from the bottom past first, then reverses the list to keep the
						// top-first order.
						for (double tick = last; tick <= first || ExportHelper.SubtractPrecise(tick, first) < step; tick += step)
						{
							tick = ExportHelper.RoundToSignificant(tick, digits);
							yLabels.Add(tick);
						}
						yLabels.Reverse();
					}
					else
					{
						// Anchors the ticks at zero: it counts up to cover first, reverses, then
						// counts down from zero to cover last.
						for (double tick = 0.0; tick <= first || ExportHelper.SubtractPrecise(tick, first) < step; tick += step)
						{
							tick = ExportHelper.RoundToSignificant(tick, digits);
							yLabels.Add(tick);
						}
						yLabels.Reverse();
						for (double tick = 0.0; tick > last || ExportHelper.SubtractPrecise(last, tick) < step; tick -= step)
						{
							tick = ExportHelper.RoundToSignificant(tick, digits);
							yLabels.Add(tick);
						}
					}
				}
			}
			if (flag)
			{
				// With fewer than two labels nothing is written back to the axis, but the labels
				// are still measured.
				if (yLabels.Count >= 2)
				{
					if (extendYMax)
					{
						// The top label goes to aawy and the bottom label to aaxb, and each is set
						// only for an end whose extend flag is on.
						yValueAxis.aawy((double)yLabels[0]);
					}
					if (extendYMin)
					{
						yValueAxis.aaxb((double)yLabels[yLabels.Count - 1]);
					}
					if (rebuildYMajor)
					{
						yValueAxis.aawx(yMajor);
					}
					if (setYMinor)
					{
						yValueAxis.aawz(yMajor / 5.0);
					}
				}
				AxisPainter.MeasureLabels(g, yValueAxis, seriesColl.azfl(0), false);
			}
		}
		if (xValueAxis.aaxl())
		{
			return;
		}
		ArrayList xLabels = xValueAxis.aaur;
		bool flag2 = false;
		if (extendXMin && minX - xMargin <= xMin)
		{
			xMin = ExportHelper.SubtractPrecise(xMin, xMajor);
			xLabels.Add(xMin);
			xMargin = markerSize * (xMax - xMin) / chartArea.Width;
			flag2 = true;
		}
		if (extendXMax && maxX + xMargin >= xMax)
		{
			xMax = ExportHelper.AddPrecise(xMax, xMajor);
			xLabels.Insert(0, xMax);
			xMargin = markerSize * (xMax - xMin) / chartArea.Width;
			flag2 = true;
		}
		// Takes the span from the upper data edge down to xMin and works out what fraction of it
		// the data plus margins fill. Above about 0.952, another major unit, rounded to its own
		// decimals, is added below xMin.
		if (extendXMin)
		{
			int digits = ExportHelper.CountSignificantDecimals(xMajor);
			if ((minX - xMargin - (maxX + xMargin)) / (xMin - (maxX + xMargin)) > 0.95238095238095233)
			{
				double tick = ExportHelper.RoundToSignificant(xMin - xMajor, digits);
				xLabels.Add(tick);
				xMin = tick;
				xMargin = markerSize * (xMax - xMin) / chartArea.Width;
				flag2 = true;
			}
		}
		if (extendXMax)
		{
			int digits = ExportHelper.CountSignificantDecimals(xMajor);
			// The mirror test for the top end, measured from the lower data edge up to xMax.
			if ((maxX + xMargin - (minX - xMargin)) / (xMax - (minX - xMargin)) > 0.95238095238095233)
			{
				double tick = ExportHelper.RoundToSignificant(xMax + xMajor, digits);
				xLabels.Insert(0, tick);
				xMax = tick;
				xMargin = markerSize * (xMax - xMin) / chartArea.Width;
				flag2 = true;
			}
		}
		// Unlike the Y axis, there is no nearness test here: more than 11 labels always doubles
		// the major unit and rebuilds the list.
		if (rebuildXMajor && xLabels.Count > 11)
		{
			flag2 = true;
			xMajor *= 2.0;
			double first = (double)xLabels[0];
			double last = (double)xLabels[xLabels.Count - 1];
			double step = xMajor;
			int digits = ExportHelper.CountSignificantDecimals(step);
			xLabels.Clear();
			int mode = GetTickMode(extendXMax, extendXMin, first, last);
			if (mode == 1)
			{
				for (double tick = first; tick > last || ExportHelper.SubtractPrecise(last, tick) < step; tick -= step)
				{
					tick = ExportHelper.RoundToSignificant(tick, digits);
					xLabels.Add(tick);
				}
			}
			else if (mode == 2)
			{
				for (double tick = last; tick <= first || ExportHelper.SubtractPrecise(tick, first) < step; tick += step)
				{
					tick = ExportHelper.RoundToSignificant(tick, digits);
					xLabels.Add(tick);
				}
				xLabels.Reverse();
			}
			else
			{
				for (double tick = 0.0; tick <= first || ExportHelper.SubtractPrecise(tick, first) < step; tick += step)
				{
					tick = ExportHelper.RoundToSignificant(tick, digits);
					xLabels.Add(tick);
				}
				xLabels.Reverse();
				for (double tick = 0.0; tick > last || ExportHelper.SubtractPrecise(last, tick) < step; tick -= step)
				{
					tick = ExportHelper.RoundToSignificant(tick, digits);
					xLabels.Add(tick);
				}
			}
		}
		if (flag2)
		{
			if (xLabels.Count >= 2)
			{
				if (extendXMax)
				{
					xValueAxis.aawy((double)xLabels[0]);
				}
				if (extendXMin)
				{
					xValueAxis.aaxb((double)xLabels[xLabels.Count - 1]);
				}
				if (rebuildXMajor)
				{
					xValueAxis.aawx(xMajor);
				}
				if (setXMinor)
				{
					xValueAxis.aawz(xMajor / 5.0);
				}
			}
			AxisPainter.MeasureLabels(g, xValueAxis, chartArea, pointCount, false, seriesColl.azfl(0));
		}
	}

	/// <summary>
	/// Mode 1 counts from the top label max downward, mode 2 counts from the bottom label min
	/// upward, and mode 3 counts from zero in both directions. When both ends are extended the
	/// result is 3, but 2 if max is 0 and 1 if min is 0; the min check runs last, so it wins. When
	/// only the minimum is extended the result is 1, and every other case gives 2.
	/// </summary>
	private static int GetTickMode(bool extendMax, bool extendMin, double max, double min)
	{
		int result = 2;
		if (extendMax && extendMin)
		{
			result = 3;
			if (max == 0.0)
			{
				result = 2;
			}
			if (min == 0.0)
			{
				result = 1;
			}
			return result;
		}
		if (!extendMax && extendMin)
		{
			result = 1;
		}
		else
		{
			result = 2;
		}
		return result;
	}

	/// <summary>
	/// Scans indices below pointCount in every series. The X extent comes from non-null points not
	/// flagged by bnrl, and the Y extent from those not flagged by bnrj. The first qualifying point
	/// replaces the seeds, and the values are never logged.
	/// </summary>
	private static void GetValueRange(SeriesCollection3 seriesColl, int pointCount, ref double maxX, ref double minX, ref double maxY, ref double minY)
	{
		bool flag = false;
		bool flag2 = false;
		for (int i = 0; i < seriesColl.Count; i++)
		{
			ItemCollection7 ptColl = seriesColl.azfl(i).bwyn();
			for (int j = 0; j < pointCount; j++)
			{
				DataPoint2 point = ptColl.GetItem(j);
				if (point != null && !point.bnrl())
				{
					if (!flag)
					{
						maxX = point.bnrp();
						minX = maxX;
						flag = true;
					}
					else
					{
						if (point.bnrp() > maxX)
						{
							maxX = point.bnrp();
						}
						if (point.bnrp() < minX)
						{
							minX = point.bnrp();
						}
					}
				}
				if (point != null && !point.bnrj())
				{
					if (!flag2)
					{
						maxY = point.bnrv();
						minY = maxY;
						flag2 = true;
					}
					else
					{
						if (point.bnrv() > maxY)
						{
							maxY = point.bnrv();
						}
						if (point.bnrv() < minY)
						{
							minY = point.bnrv();
						}
					}
				}
			}
		}
	}
}
