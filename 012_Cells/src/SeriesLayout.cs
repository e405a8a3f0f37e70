/*
 * Computes and draws horizontal bar series, both as flat bars inside a plot rectangle and as 3D
 * boxes or cylinders placed through the plot's axnw() layout. The flat Collect* methods size each
 * category band, place one bar per point, clip it, paint it with DrawBar and return object[]
 * entries holding the series id, point index, unclipped rectangle and a label-side flag.
 * DrawBarSegments turns those entries into labels. Each entry point hands off to a date variant
 * when the category axis aaxh() is admd, which places bars by period count from the axis minimum.
 * The 3D methods draw shapes category by category and draw every queued label last.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Holds only static methods and no fields, so every call works from its arguments and the chart
/// objects it reads.
/// </summary>
internal struct SeriesLayout
{
	/// <summary>
	/// Clustered bars for one series. For each point it finds the vertical slot from the category
	/// and the series index, measures a signed length from crossValue, registers error-bar
	/// geometry, clips to rImage, draws the bar and queues a label entry. xPos is the pixel where
	/// crossValue sits; this method does not derive it. Points that are null or report bnrj()
	/// produce nothing. Bars clipped to less than about a third of their height are neither drawn
	/// nor labelled.
	/// </summary>
	internal static ArrayList CollectBarRects(Canvas graph, ChartContext plot, ChartSeries3 serie, Rectangle rImage, float xPos, double crossValue, int displayBarCount)
	{
		AxisGroup axisGroup = serie.bwyy();
		ChartType2 chartType = ChartType2.dgpw;
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		int seriesCount;
		// The cojc group reads the axnk/axns pair and any other group reads the axnl/axnt pair.
		// seriesCount is the number of series of this chart type in that group, which is how many
		// bars share one category band.
		if (axisGroup == AxisGroup.cojc)
		{
			categoryAxis = plot.axnk();
			valueAxis = plot.axns();
			seriesCount = allSeries.azfm(AxisGroup.cojc, chartType);
		}
		else
		{
			categoryAxis = plot.axnl();
			valueAxis = plot.axnt();
			seriesCount = allSeries.azfm(AxisGroup.Secondary, chartType);
		}
		// A date category axis takes the separate path, which positions categories by date
		// distance rather than by point index.
		if (categoryAxis.aaxh() == AxisKind3.admd)
		{
			return CollectDateBarRects(graph, plot, serie, rImage, xPos, crossValue);
		}
		// For an axis with aaxl() set, the bounds, the major unit and the crossing value all move
		// to log10 space before the linear interpolation between minValue and maxValue below.
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		double majorUnit = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxu()) : valueAxis.aaxu());
		crossValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(crossValue) : crossValue);
		// knx() and knv() are percentages. Dividing by 100 turns an overlap of 50 into 0.5 bar
		// heights and a gap of 150 into 1.5 bar heights.
		float overlap = serie.knx() / 100f;
		float gapWidth = serie.knv() / 100f;
		ArrayList result = new ArrayList();
		int categoryCount;
		// When aaxb() or addc() is true, each point gets a full band. Otherwise the axis spans
		// displayBarCount - 1 intervals and points sit on the band edges, so 5 points span 4
		// intervals. A single point would give 0, which is raised to 1 so the division below stays
		// finite.
		if (categoryAxis.aaxb() || plot.addc())
		{
			categoryCount = displayBarCount;
		}
		else
		{
			categoryCount = displayBarCount - 1;
			if (categoryCount == 0)
			{
				categoryCount = 1;
			}
		}
		// Each band is rImage.Height / categoryCount pixels tall, so 240 pixels over 4 categories
		// gives 60.
		double categoryHeight = (double)rImage.Height / (double)categoryCount;
		int seriesIndex = allSeries.azfl(serie, axisGroup, chartType);
		int seriesId = serie.bwzc();
		ItemCollection7 points = serie.bwyn();
		for (int i = 0; i < points.Count; i++)
		{
			// A null point leaves its slot empty, but later points keep their positions because
			// the slot comes from i.
			DataPoint2 point = points.GetItem(i);
			// A band holds seriesCount bars, less the overlapped parts, plus one gap split half
			// above and half below. With a 60-pixel band, two series, overlap 0 and gap 1.0, the
			// divisor is 2 - 0 + 1 = 3. Each bar is then 20 pixels, the gap is 20, and the second
			// series (seriesIndex 1) is offset 20, giving barY = 0 + 10 + 20 = 30 in the first
			// category.
			float barHeight = (float)categoryHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth);
			float overlapHeight = barHeight * overlap;
			float gapHeight = barHeight * gapWidth;
			float offset = seriesIndex * (barHeight - overlapHeight);
			float barY = (float)categoryHeight * i + gapHeight / 2f + offset;
			// With edge-aligned categories the bar group is centred on the category boundary, so
			// half a band is taken off.
			if (!categoryAxis.aaxb() && !plot.addc())
			{
				barY -= (float)(categoryHeight / 2.0);
			}
			// Without aaxo() on the category axis, categories run upward from the bottom of
			// rImage, so the offset is mirrored and the bar height subtracted to reach the top
			// edge. With aaxo() set, they run downward from the top.
			if (!categoryAxis.aaxo())
			{
				barY = rImage.Y + rImage.Height - barY - barHeight;
			}
			else
			{
				barY = rImage.Y + barY;
			}
			if (point != null && !point.bnrj())
			{
				double value = point.bnrv();
				// The signed pixel length is positive when the value is below crossValue and
				// negative when it is above. For example, crossValue 0, value 50, range 0..100 and
				// width 400 give -200.
				float barLength = (float)((crossValue - value) / (maxValue - minValue) * rImage.Width);
				// Lengths under one pixel are widened to a full pixel in the same direction. The
				// exception is a bar under 0.1 pixel whose major unit exceeds the value by more
				// than 1e8 (1e7 on the positive side); that bar becomes 0 and is treated as having
				// no bar.
				if (barLength < 0f && barLength > -1f)
				{
					barLength = ((Math.Abs(barLength) < 0.1 && majorUnit / Math.Abs(value) > 1E+08) ? 0f : (-1f));
				}
				if (barLength > 0f && barLength < 1f)
				{
					barLength = ((Math.Abs(barLength) < 0.1 && majorUnit / Math.Abs(value) > 1E+07) ? 0f : 1f);
				}
				// A zero-length bar is not painted, but it still gets a label entry below if it
				// survives clipping.
				bool flag = false;
				if (barLength == 0f)
				{
					flag = true;
				}
				// Error-bar amounts depend on the mode. dwva uses rwd() as a fixed amount. dtmo
				// takes rwd() as a percentage of the point value, so rwd 10 on value 50 gives 5.
				// dtqa reads per-point amounts from the rwf() and rwg() lists, using 0 where a
				// list is shorter than the point index. Any other mode leaves both amounts at
				// zero.
				DataLabel3 errorBar = serie.bwyf();
				PointF pointF = new PointF(xPos, barY + barHeight / 2f);
				double plusValue = 0.0;
				double minusValue = 0.0;
				float plusLength = 0f;
				float minusLength = 0f;
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.dwva:
						plusValue = errorBar.rwd();
						minusValue = plusValue;
						break;
					case ValueMode.dtmo:
						plusValue = errorBar.rwd() * value / 100.0;
						minusValue = plusValue;
						break;
					case ValueMode.dtqa:
						plusValue = ((errorBar.rwf().Count > i) ? errorBar.budw(errorBar.rwf()[i]) : 0.0);
						minusValue = ((errorBar.rwg().Count > i) ? errorBar.budw(errorBar.rwg()[i]) : 0.0);
						break;
					}
					// The amounts become pixels on the same scale as the bar. The anchor moves
					// from xPos to the bar's outer end before barLength's sign is normalised
					// below, so the anchor follows the bar's own direction rule.
					plusLength = (float)plusValue / (float)(maxValue - minValue) * rImage.Width;
					minusLength = (float)minusValue / (float)(maxValue - minValue) * rImage.Width;
					if (!valueAxis.aaxo())
					{
						pointF.X -= barLength;
					}
					else
					{
						pointF.X += barLength;
					}
					errorBar.budw(pointF, plusLength, minusLength);
				}
				// Converts the signed length into a left edge and a positive width. Without aaxo()
				// on the value axis, values above crossValue (negative length) grow right from
				// xPos and values below grow left. With aaxo() set, the directions swap.
				float barX = xPos;
				if (valueAxis.aaxo())
				{
					if (barLength < 0f)
					{
						barLength = 0f - barLength;
						barX -= barLength;
					}
				}
				else if (barLength < 0f)
				{
					barLength = 0f - barLength;
				}
				else
				{
					barX -= barLength;
				}
				// rectangleF is the copy that gets clipped for painting. rectFlash keeps the full
				// extent and is what the label entry stores, so a label follows the value even
				// when the painted bar is cut at the plot edge.
				RectangleF rectangleF = new RectangleF(barX, barY, barLength, barHeight);
				RectangleF rectFlash = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				// The left side is trimmed exactly, but the right side is trimmed only when it
				// overhangs rImage by more than one pixel.
				if (rectangleF.X < rImage.X)
				{
					rectangleF.Width -= rImage.X - rectangleF.X;
					rectangleF.X = rImage.X;
				}
				if (rectangleF.Right > rImage.Right + 1)
				{
					rectangleF.Width -= rectangleF.Right - rImage.Right;
				}
				// Bars wholly above or below rImage are skipped; partly visible ones are trimmed
				// to the rectangle.
				if (rectangleF.Bottom >= rImage.Y && rectangleF.Y <= rImage.Bottom)
				{
					if (rectangleF.Y < rImage.Y)
					{
						rectangleF.Height -= rImage.Y - rectangleF.Y;
						rectangleF.Y = rImage.Y;
					}
					else if (rectangleF.Bottom > rImage.Bottom)
					{
						rectangleF.Height -= rectangleF.Bottom - rImage.Bottom;
					}
					// Drops bars whose visible height has become too small. With barHeight 20 the
					// limit is (20 - 1) / 3 = 6.33, so a clipped height under 5.33 removes both
					// the bar and its label entry.
					if (rectangleF.Height + 1f >= (barHeight - 1f) / 3f)
					{
						if (!flag)
						{
							DrawBar(graph, point, rectangleF, plot.axnx(serie.kpt()).cbfp(seriesId), xPos, valueAxis);
						}
						// This flag tells DrawBarLabel which side of the bar to use. It is false
						// when the unclipped bar starts left of xPos. A bar starting at or right
						// of xPos gets true when its value is non-zero; a zero value falls back on
						// the value axis aaxo() setting.
						bool showLeft;
						if (rectFlash.X < xPos)
						{
							showLeft = false;
						}
						else if (value != 0.0)
						{
							showLeft = true;
						}
						else if (valueAxis.aaxo())
						{
							showLeft = false;
						}
						else
						{
							showLeft = true;
						}
						// DrawBarSegments reads the entry in this layout: [0] the series id from
						// bwzc(), [1] the point index, [2] the unclipped RectangleF, [3] the side
						// flag.
						object[] item = new object[4] { seriesId, i, rectFlash, showLeft };
						result.Add(item);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Paints one flat bar. It records the rectangle on the point, fills it with the point's fill
	/// format, outlines it with the point's line format, and adds a black two-pixel line along the
	/// bottom and right when bnse() is set. rectFlash is a struct copy of the clipped rectangle, so
	/// the adjustments here do not reach the caller.
	/// </summary>
	private static void DrawBar(Canvas graph, DataPoint2 serieData, RectangleF rectFlash, Color dropLineColor, float xPos, Axis2 xAxis)
	{
		// The rectangle is stored on the point only when there is something to show: a fill other
		// than cego, or a line for which aedk() is true.
		if (serieData.bxpa().bcgp() != ctl.cego || serieData.bxpb().aedk())
		{
			serieData.bxox(new RectangleF(rectFlash.X, rectFlash.Y, rectFlash.Width, rectFlash.Height));
		}
		// Bars under 10 pixels tall get a whole-number top, so a Y of 12.7 becomes 12.
		if (rectFlash.Height < 10f)
		{
			rectFlash.Y = (int)rectFlash.Y;
		}
		// The series-level bcgl() setting applies unless the point's own fill has bcgd false; in
		// that case the point's bcgl() replaces it.
		bool flag = serieData.bxoy().GetBookModel().bwyj().bcgl();
		if (!serieData.bxpa().bcgd)
		{
			flag = serieData.bxpa().bcgl();
		}
		// flag2 is passed to the brush factory. It is true only when flag is set and the bar
		// reaches more than 2 pixels past xPos on the side where below-cross values grow: the left
		// side without aaxo(), the right side with it.
		bool flag2 = false;
		if (rectFlash.X + 2f < xPos && flag && !xAxis.aaxo())
		{
			flag2 = true;
		}
		else if (rectFlash.Right - 2f > xPos && flag && xAxis.aaxo())
		{
			flag2 = true;
		}
		// The cego fill type paints no fill, but the outline below is still drawn.
		if (serieData.bxpa().bcgp() != ctl.cego)
		{
			using (Brush brush = BrushFactory.bvjk(serieData.bxpa(), rectFlash, flag2))
			{
				graph.lpo(brush, rectFlash);
			}
		}
		// When the outline width is over 2, the rectangle loses half that width in each dimension
		// larger than the half. An outline of 4 takes 2 pixels off both the width and the height.
		if (serieData.bxpb().aedc().oyh() > 2.0)
		{
			if (rectFlash.Width > serieData.bxpb().aedc().oyh() / 2.0)
			{
				rectFlash.Width -= (float)serieData.bxpb().aedc().oyh() / 2f;
			}
			if (rectFlash.Height > serieData.bxpb().aedc().oyh() / 2.0)
			{
				rectFlash.Height -= (float)serieData.bxpb().aedc().oyh() / 2f;
			}
		}
		ShapeDrawing2.FillRectangle(graph, rectFlash, serieData.bxpb());
		// flag3 marks a bar whose right edge is more than 2 pixels left of xPos. Such a bar gets
		// only the bottom line, without the vertical part on the right.
		bool flag3 = false;
		if (rectFlash.Right - 2f < xPos)
		{
			flag3 = true;
		}
		// The offset line needs bnse() and something visible: a fill other than cego or a line
		// style other than dhun. It starts 2 pixels in from the left, runs 1 pixel below the
		// bottom, and turns up 1 pixel right of the right edge, stopping 2 pixels below the top.
		if (serieData.bnse() && (serieData.bxpa().bcgp() != ctl.cego || serieData.bxpb().aedd() != cra.dhun))
		{
			using (OutlinePen pen = new OutlinePen(Color.Black, 2f))
			{
				int num = 2;
				int num2 = 1;
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(rectFlash.X + num, rectFlash.Bottom + num2, rectFlash.Right + num2, rectFlash.Bottom + num2);
				if (!flag3)
				{
					graphicsPath.AddLine(rectFlash.Right + num2, rectFlash.Bottom + num2, rectFlash.Right + num2, rectFlash.Y + num);
				}
				graph.lpn(pen, graphicsPath);
			}
		}
	}

	/// <summary>
	/// Draws labels for the entries returned by the Collect* methods. An empty rImage skips all of
	/// them. Each entry's series is looked up by the id in slot 0, and the primary or secondary
	/// category axis is chosen from that series' group before DrawBarLabel places the text.
	/// </summary>
	internal static void DrawBarSegments(Canvas graph, ChartContext plot, Rectangle rImage, ArrayList alFlashRect)
	{
		if (ExportHelper.IsEmptyRect(rImage))
		{
			return;
		}
		SeriesCollection3 allSeries = plot.axnq();
		for (int i = 0; i < alFlashRect.Count; i++)
		{
			object[] array = (object[])alFlashRect[i];
			int seriesIndex = (int)array[0];
			int dataIndex = (int)array[1];
			RectangleF rectFlash = (RectangleF)array[2];
			bool showLeft = (bool)array[3];
			Axis2 axis = ((allSeries.azfl(seriesIndex).bwyy() == AxisGroup.cojc) ? plot.axnk() : plot.axnl());
			DrawBarLabel(graph, axis, allSeries, seriesIndex, dataIndex, rectFlash, showLeft, rImage.Width);
		}
	}

	/// <summary>
	/// Positions one point label beside or inside its bar, using the unclipped rectangle, the
	/// label's position setting and the side flag. It stores the resulting bounds on the label and
	/// draws it unless the adjusted bounds fall outside the axis bnuk() area. The label is
	/// vertically centred on the bar: bar Y 100, height 20 and text height 12 give labelY 104.
	/// </summary>
	private static void DrawBarLabel(Canvas graph, Axis2 xAxis, SeriesCollection3 allSerie, int iSerie, int iData, RectangleF rectFlash, bool showLeft, int plotWidth)
	{
		DataPoint2 point = allSerie.azfl(iSerie).bwyn().GetItem(iData);
		LabelBox label = point.bxpd();
		SizeF sizeF = CellRenderer.MeasureLabel(graph, xAxis, allSerie, iSerie, iData, plotWidth);
		float labelX = 0f;
		float labelY = rectFlash.Y + (rectFlash.Height - sizeF.Height) / 2f;
		int shift = 0;
		LabelPosition position = label.ajdi();
		// dtkm defers to the default position for the series kind returned by knr().
		if (position == LabelPosition.dtkm)
		{
			position = CellRenderer.GetKindCategory(allSerie[iSerie].knr());
		}
		bool insideAxis = false;
		switch (position)
		{
		// dcqh centres the label horizontally on the bar.
		case LabelPosition.dcqh:
			labelX = rectFlash.X + rectFlash.Width / 2f - sizeF.Width / 2f;
			break;
		// dfqa with the flag set starts the text 5 pixels inside the bar's left edge; with the
		// flag clear it right-aligns the text to the bar's right edge.
		case LabelPosition.dfqa:
			if (showLeft)
			{
				labelX = rectFlash.X;
				shift = 5;
				labelX += shift;
			}
			else
			{
				labelX = rectFlash.X + rectFlash.Width - sizeF.Width;
			}
			break;
		// dfru mirrors dfqa. With the flag set the text is right-aligned 1 pixel inside the right
		// edge; with it clear the text starts 6 pixels in from the left edge.
		case LabelPosition.dfru:
			if (showLeft)
			{
				labelX = rectFlash.X + rectFlash.Width - sizeF.Width;
				shift = -1;
				labelX += shift;
			}
			else
			{
				labelX = rectFlash.X;
				labelX += 6f;
			}
			break;
		// Any other position puts the label outside the bar: 5 pixels past the right end when the
		// flag is set, or 5 pixels before the left end otherwise. Only this case can set
		// insideAxis, which happens when the value lies in the half-open range (aaya(), aaxw()] of
		// bnuy(). insideAxis later exempts the label from the outside check.
		default:
			if (point.bnrv() <= xAxis.bnuy().aaxw() && point.bnrv() > xAxis.bnuy().aaya())
			{
				insideAxis = true;
			}
			if (showLeft)
			{
				labelX = rectFlash.X + rectFlash.Width;
				shift = 5;
				labelX += shift;
			}
			else
			{
				labelX = rectFlash.X - sizeF.Width;
				shift = -5;
				labelX += shift;
			}
			break;
		}
		// For series where bwyc(dgpw) holds, the label is pulled back so that, with CellPadding
		// added, it does not pass the bar's left edge (flag set) or right edge (flag clear). For
		// example, rect X 50, padding 2 and labelX 49 give 49 - 2 = 47, which is under 50, so
		// labelX moves right by 3 to 52.
		if (allSerie.azfl(iSerie).bwyc(ChartType2.dgpw))
		{
			if (showLeft)
			{
				if (labelX - CellRenderer.CellPadding < rectFlash.X)
				{
					labelX += rectFlash.X - (labelX - CellRenderer.CellPadding);
				}
			}
			else
			{
				if (labelX + CellRenderer.CellPadding + sizeF.Width > rectFlash.Right)
				{
					labelX -= labelX + CellRenderer.CellPadding + sizeF.Width - rectFlash.Right;
				}
				// With the unresolved dtkm position and a bar at most 3 pixels wide, the label
				// starts at the bar's right edge instead.
				if (label.ajdi() == LabelPosition.dtkm && rectFlash.Width <= 3f)
				{
					labelX = rectFlash.Right;
				}
			}
		}
		// The proposed bounds are rounded for position and ceiled for size. After akvv() runs, the
		// check below reads the bebl rectangle rather than the value just assigned.
		label.ajcz().akvj = new Rectangle(ExportHelper.RoundToInt(labelX), ExportHelper.RoundToInt(labelY), ExportHelper.CeilingToInt(sizeF.Width), ExportHelper.CeilingToInt(sizeF.Height));
		label.ajcz().akvv();
		bool outside = false;
		// Only the bottom-right corner of bebl is tested. A label whose corner lies left of or
		// above 0, or beyond cdjb/cdjc of the axis bnuk() object, is not drawn unless insideAxis
		// was set.
		PointF pointF = new PointF((float)(label.ajcz().bebl.X + label.ajcz().bebl.Width), (float)(label.ajcz().bebl.Y + label.ajcz().bebl.Height));
		if (!insideAxis && (pointF.X < 0f || pointF.X > xAxis.bnuk().cdjb || pointF.Y < 0f || pointF.Y > xAxis.bnuk().cdjc))
		{
			outside = true;
		}
		// AttachCellRenderer runs even for labels that end up not drawn.
		CellRenderer.AttachCellRenderer(xAxis.bnuk(), iSerie, iData);
		if (!outside)
		{
			CellRenderer.DrawLabel(graph, xAxis, allSerie, iSerie, iData, label.ajcz().bebl);
		}
	}

	/// <summary>
	/// Date-axis form of CollectBarRects. Categories are counted as aaxg() periods between the axis
	/// minimum and maximum. Each point's slot comes from how many periods its label date lies past
	/// the minimum, so gaps in the dates leave empty bands. The loop runs over the label extents
	/// gathered from the group's series rather than over this series' points, and point i is paired
	/// with extent i.
	/// </summary>
	private static ArrayList CollectDateBarRects(Canvas graph, ChartContext plot, ChartSeries3 serie, Rectangle rImage, float xPos, double crossValue)
	{
		AxisGroup axisGroup = serie.bwyy();
		ChartType2 chartType = ChartType2.dgpw;
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		int seriesCount;
		ArrayList labelExtents;
		if (axisGroup == AxisGroup.cojc)
		{
			categoryAxis = plot.axnk();
			valueAxis = plot.axns();
			seriesCount = allSeries.azfm(AxisGroup.cojc, chartType);
			// The primary group collects extents from azfl() and the secondary group from azfm().
			// Both pass the plot's aded() setting, which every date calculation here also
			// receives.
			labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfl(), plot.aded());
		}
		else
		{
			categoryAxis = plot.axnl();
			valueAxis = plot.axnt();
			seriesCount = allSeries.azfm(AxisGroup.Secondary, chartType);
			labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfm(), plot.aded());
		}
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		double majorUnit = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxu()) : valueAxis.aaxu());
		crossValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(crossValue) : crossValue);
		float overlap = serie.knx() / 100f;
		float gapWidth = serie.knv() / 100f;
		ArrayList result = new ArrayList();
		int count = labelExtents.Count;
		DateUnit baseUnit = categoryAxis.aaxg();
		// The axis bounds are cast to int, so any fractional part is dropped before the date
		// arithmetic.
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int categoryCount;
		// Applies the same band rule as the non-date path to the date range. A range of 6 periods
		// gives 7 bands with aaxb() or addc(), and 6 bands otherwise, where 0 is raised to 1.
		if (categoryAxis.aaxb() || plot.addc())
		{
			categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded()) + 1;
		}
		else
		{
			categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded());
			if (categoryCount == 0)
			{
				categoryCount = 1;
			}
		}
		double categoryHeight = (double)rImage.Height / (double)categoryCount;
		for (int i = 0; i < count; i++)
		{
			DataPoint2 point = serie.bwyn().GetItem(i);
			float barHeight = (float)(categoryHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth));
			float overlapHeight = barHeight * overlap;
			float gapHeight = barHeight * gapWidth;
			// Each extent's text is parsed as an integer date, which throws if it is not one. The
			// date is then snapped to the start of its period and counted in periods from minDate.
			// With 20-pixel bands, a date 3 periods past the minimum sits 60 pixels in, or 50 when
			// bands are edge-aligned.
			int date = int.Parse(labelExtents[i].ToString());
			date = AxisPainter.GetPeriodStart(baseUnit, date, plot.aded());
			int periods = AxisPainter.DateDifference(baseUnit, date, minDate, plot.aded());
			float position = (float)(categoryHeight * periods);
			if (!categoryAxis.aaxb() && !plot.addc())
			{
				position -= (float)(categoryHeight / 2.0);
			}
			float barY;
			// With aaxo() on the category axis, the offset runs down from the top of rImage.
			// Otherwise it runs up from the bottom, and the bar height is subtracted to reach the
			// top edge. The series offset below follows the same direction.
			if (categoryAxis.aaxo())
			{
				barY = (float)(rImage.Y + position + gapHeight / 2f);
			}
			else
			{
				barY = rImage.Y + rImage.Height - barHeight - position - gapHeight / 2f;
			}
			int seriesIndex = allSeries.azfl(serie, axisGroup, chartType);
			int seriesId = serie.bwzc();
			if (categoryAxis.aaxo())
			{
				barY += seriesIndex * (barHeight - overlapHeight);
			}
			else
			{
				barY -= seriesIndex * (barHeight - overlapHeight);
			}
			if (point != null && !point.bnrj())
			{
				double value = point.bnrv();
				// The length, the near-zero widening, the zero-bar flag and the error-bar amounts
				// all follow the rules of CollectBarRects.
				float barLength = (float)((crossValue - value) / (maxValue - minValue) * rImage.Width);
				if (barLength < 0f && barLength > -1f)
				{
					barLength = ((Math.Abs(barLength) < 0.1 && majorUnit / Math.Abs(value) > 1E+08) ? 0f : (-1f));
				}
				if (barLength > 0f && barLength < 1f)
				{
					barLength = ((Math.Abs(barLength) < 0.1 && majorUnit / Math.Abs(value) > 1E+07) ? 0f : 1f);
				}
				bool flag = false;
				if (barLength == 0f)
				{
					flag = true;
				}
				float barX = xPos;
				DataLabel3 errorBar = serie.bwyf();
				PointF pointF = new PointF(xPos, barY + barHeight / 2f);
				double plusValue = 0.0;
				double minusValue = 0.0;
				float plusLength = 0f;
				float minusLength = 0f;
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.dwva:
						plusValue = errorBar.rwd();
						minusValue = plusValue;
						break;
					case ValueMode.dtmo:
						plusValue = errorBar.rwd() * value / 100.0;
						minusValue = plusValue;
						break;
					case ValueMode.dtqa:
						plusValue = ((errorBar.rwf().Count > i) ? errorBar.budw(errorBar.rwf()[i]) : 0.0);
						minusValue = ((errorBar.rwg().Count > i) ? errorBar.budw(errorBar.rwg()[i]) : 0.0);
						break;
					}
					plusLength = (float)plusValue / (float)(maxValue - minValue) * rImage.Width;
					minusLength = (float)minusValue / (float)(maxValue - minValue) * rImage.Width;
					if (!valueAxis.aaxo())
					{
						pointF.X -= barLength;
					}
					else
					{
						pointF.X += barLength;
					}
					errorBar.budw(pointF, plusLength, minusLength);
				}
				// Same direction rule as CollectBarRects: without aaxo(), above-cross values grow
				// right from xPos; with aaxo() they grow left.
				if (!valueAxis.aaxo())
				{
					if (barLength < 0f)
					{
						barLength = 0f - barLength;
					}
					else
					{
						barX -= barLength;
					}
				}
				else if (barLength < 0f)
				{
					barLength = 0f - barLength;
					barX -= barLength;
				}
				RectangleF rectangleF = new RectangleF(barX, barY, barLength, barHeight);
				RectangleF rectFlash = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				// Clipping runs in the reverse order of CollectBarRects. Vertical trimming is
				// unconditional, with the bottom trimmed only past a one-pixel overhang, and bars
				// are kept only when they overlap rImage horizontally.
				if (rectangleF.Y < rImage.Y)
				{
					rectangleF.Height -= rImage.Y - rectangleF.Y;
					rectangleF.Y = rImage.Y;
				}
				if (rectangleF.Bottom > rImage.Bottom + 1)
				{
					rectangleF.Height -= rectangleF.Bottom - rImage.Bottom;
				}
				if (rectangleF.Right >= rImage.X && rectangleF.Left <= rImage.Right)
				{
					if (rectangleF.X < rImage.X)
					{
						rectangleF.Width -= rImage.X - rectangleF.X;
						rectangleF.X = rImage.X;
					}
					else if (rectangleF.Right > rImage.Right)
					{
						rectangleF.Width -= rectangleF.Right - rImage.Right;
					}
					// The same one-third height limit applies, so a band clipped at the top or
					// bottom edge can still lose its bar and label.
					if (rectangleF.Height + 1f >= (barHeight - 1f) / 3f)
					{
						if (!flag)
						{
							DrawBar(graph, point, rectangleF, plot.axnx(serie.kpt()).cbfp(seriesId), xPos, valueAxis);
						}
						bool showLeft;
						if (rectFlash.X < xPos)
						{
							showLeft = false;
						}
						else if (value != 0.0)
						{
							showLeft = true;
						}
						else if (valueAxis.aaxo())
						{
							showLeft = false;
						}
						else
						{
							showLeft = true;
						}
						// The entry stores the extent index i as the point index, which is the
						// same index used to fetch the point.
						object[] item = new object[4] { seriesId, i, rectFlash, showLeft };
						result.Add(item);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Stacked bars for one series. Each segment starts where the earlier series in the stack ended
	/// at that category, with positive and negative values accumulated separately. Unlike the
	/// clustered path, xPos is derived here as the pixel of value 0. A point reporting bnrj() is
	/// still painted but gets no label entry. Returns an empty list when the series is not found
	/// among the stacked series of its group.
	/// </summary>
	internal static ArrayList CollectStackedBars(Canvas graph, ChartContext plot, ChartSeries3 serie, Rectangle rImage, int displayBarCount)
	{
		AxisGroup axisGroup = serie.bwyy();
		ChartType2 chartType = ChartType2.BarStacked;
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		int seriesCount;
		if (axisGroup == AxisGroup.cojc)
		{
			categoryAxis = plot.axnk();
			valueAxis = plot.axns();
			seriesCount = allSeries.azfm(AxisGroup.cojc, chartType);
		}
		else
		{
			categoryAxis = plot.axnl();
			valueAxis = plot.axnt();
			seriesCount = allSeries.azfm(AxisGroup.Secondary, chartType);
		}
		// Finds the pixel of value 0. With aaxo() it lies max/(max-min) of the width from the left
		// edge; otherwise the same distance from the right edge. A range of -50..100 on 300 pixels
		// without aaxo() puts it 200 pixels from the right, at rImage.X + 100.
		float xPos = 0f;
		if (valueAxis.aaxo())
		{
			xPos = rImage.X + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
		}
		else
		{
			xPos = rImage.Right - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
		}
		if (categoryAxis.aaxh() == AxisKind3.admd)
		{
			return CollectStackedDateBars(graph, plot, serie, rImage, xPos);
		}
		float overlap = serie.knx() / 100f;
		float gapWidth = serie.knv() / 100f;
		ArrayList result = new ArrayList();
		int categoryCount;
		if (categoryAxis.aaxb() || plot.addc())
		{
			categoryCount = displayBarCount;
		}
		else
		{
			categoryCount = displayBarCount - 1;
			if (categoryCount == 0)
			{
				categoryCount = 1;
			}
		}
		double categoryHeight = (double)rImage.Height / (double)categoryCount;
		// stackedSeries lists the group's stacked series, and seriesIndex is this series' position
		// in it. Only entries before that position are summed into the running end.
		IList stackedSeries = allSeries.azfo(axisGroup, chartType);
		int seriesIndex = allSeries.azfl(serie, axisGroup, chartType);
		if (seriesIndex == -1)
		{
			return result;
		}
		int seriesId = serie.bwzc();
		ItemCollection7 points = serie.bwyn();
		// previousRects carries the last recorded bar across categories for DrawSeriesLine.
		ArrayList previousRects = new ArrayList();
		for (int i = 0; i < points.Count; i++)
		{
			DataPoint2 point = points.GetItem(i);
			float barHeight = (float)categoryHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth);
			float overlapHeight = barHeight * overlap;
			float gapHeight = barHeight * gapWidth;
			float offset = seriesIndex * (barHeight - overlapHeight);
			float barY = (float)categoryHeight * i + gapHeight / 2f + offset;
			if (!categoryAxis.aaxb() && !plot.addc())
			{
				barY -= (float)(categoryHeight / 2.0);
			}
			if (!categoryAxis.aaxo())
			{
				barY = rImage.Y + rImage.Height - barY - barHeight;
			}
			else
			{
				barY = rImage.Y + barY;
			}
			ArrayList currentRects = new ArrayList();
			if (point != null)
			{
				double value = point.bnrv();
				double stackedValue = value;
				// stackedValue is the running end of the stack. A non-negative value adds the
				// positive values of earlier series at this index; a negative value adds their
				// zero or negative values. Earlier values 30 and -10 with a current value of 20
				// give 50, because -10 is skipped.
				if (value >= 0.0)
				{
					for (int j = 0; j < seriesIndex; j++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[j]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue > 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				else
				{
					for (int k = 0; k < seriesIndex; k++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue <= 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				// Widths are absolute, and the side is chosen later from the sign. For example, a
				// range of -50..100 on 300 pixels, with an earlier value of 30 and a current value
				// of 20, gives width 40 and stackedWidth 100.
				float width = (float)(Math.Abs(value) / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
				float stackedWidth = (float)(Math.Abs(stackedValue) / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
				bool flag = false;
				if (width == 0f)
				{
					flag = true;
				}
				DataLabel3 errorBar = serie.bwyf();
				PointF pointF = new PointF(xPos, barY + barHeight / 2f);
				double plusValue = 0.0;
				double minusValue = 0.0;
				float plusLength = 0f;
				float minusLength = 0f;
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.dwva:
						plusValue = errorBar.rwd();
						minusValue = plusValue;
						break;
					case ValueMode.dtmo:
						plusValue = errorBar.rwd() * value / 100.0;
						minusValue = plusValue;
						break;
					case ValueMode.dtqa:
						plusValue = ((errorBar.rwf().Count > i) ? errorBar.budw(errorBar.rwf()[i]) : 0.0);
						minusValue = ((errorBar.rwg().Count > i) ? errorBar.budw(errorBar.rwg()[i]) : 0.0);
						break;
					}
					plusLength = (float)plusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					minusLength = (float)minusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					// Error bars anchor at the stacked end. Without aaxo(), positive stacks end
					// right of xPos and negative or zero ones end left of it; aaxo() swaps the
					// sides.
					if (!valueAxis.aaxo())
					{
						if (value <= 0.0)
						{
							pointF.X -= stackedWidth;
						}
						else
						{
							pointF.X += stackedWidth;
						}
					}
					else if (value <= 0.0)
					{
						pointF.X += stackedWidth;
					}
					else
					{
						pointF.X -= stackedWidth;
					}
					errorBar.budw(pointF, plusLength, minusLength);
				}
				float barX;
				// The segment spans from the previous stack end to the new one. Continuing the
				// example without aaxo(), barX = xPos + 100 - 40 = xPos + 60, so the segment
				// covers xPos + 60 to xPos + 100. A negative stack starts at xPos - stackedWidth
				// and extends toward xPos.
				if (!valueAxis.aaxo())
				{
					barX = ((value >= 0.0) ? (xPos + stackedWidth - width) : (xPos - stackedWidth));
				}
				else
				{
					barX = ((value >= 0.0) ? (xPos - stackedWidth) : (xPos + stackedWidth - width));
				}
				RectangleF rectangleF = new RectangleF(barX, barY, width, barHeight);
				RectangleF rectFlash = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				if (rectangleF.X < rImage.X)
				{
					rectangleF.Width -= rImage.X - rectangleF.X;
					rectangleF.X = rImage.X;
				}
				if (rectangleF.Right > rImage.Right + 1)
				{
					rectangleF.Width -= rectangleF.Right - rImage.Right;
				}
				if (rectangleF.Bottom >= rImage.Y && rectangleF.Y <= rImage.Bottom)
				{
					if (rectangleF.Y < rImage.Y)
					{
						rectangleF.Height -= rImage.Y - rectangleF.Y;
						rectangleF.Y = rImage.Y;
					}
					else if (rectangleF.Bottom > rImage.Bottom)
					{
						rectangleF.Height -= rectangleF.Bottom - rImage.Bottom;
					}
					if (rectangleF.Height + 1f >= (barHeight - 1f) / 3f)
					{
						if (!flag)
						{
							DrawBar(graph, point, rectangleF, plot.axnx(serie.kpt()).cbfp(seriesId), xPos, valueAxis);
						}
						bool showLeft;
						// The side test uses the segment's centre rather than its left edge as in
						// the clustered path. A segment straddling xPos therefore counts as left
						// only when more than half of it lies left.
						if (rectFlash.X + rectFlash.Width / 2f < xPos)
						{
							showLeft = false;
						}
						else if (value != 0.0)
						{
							showLeft = true;
						}
						else if (valueAxis.aaxo())
						{
							showLeft = false;
						}
						else
						{
							showLeft = true;
						}
						object[] item = new object[4] { seriesId, i, rectFlash, showLeft };
						// The segment has already been painted even when bnrj() is set, but only
						// points without bnrj() get label entries.
						if (!point.bnrj())
						{
							result.Add(item);
						}
						// With kop() set, the clipped rectangle and the side flag are queued as a
						// pair for the connector line.
						if (serie.kop())
						{
							currentRects.Add(rectangleF);
							currentRects.Add(showLeft);
						}
					}
				}
			}
			// Called for every category, including those that recorded no bar. A gap therefore
			// carries the previous bar forward, and the next line connects across it.
			DrawSeriesLine(graph, serie, ref previousRects, currentRects);
		}
		return result;
	}

	/// <summary>
	/// Draws one connector between the previous category's bar and the current one, then makes the
	/// current bar the previous one. Each list holds [clipped rectangle, side flag]. When the
	/// previous bar lies higher (smaller Y), the line runs from its bottom edge to the current
	/// bar's top edge; otherwise it runs from its top edge to the current bar's bottom edge. A true
	/// flag picks the right corner and a false flag the left.
	/// </summary>
	private static void DrawSeriesLine(Canvas graph, ChartSeries3 serie, ref ArrayList arylPreRect, ArrayList arylRect)
	{
		if (arylPreRect.Count > 0 && arylRect.Count > 0 && serie.kop())
		{
			RectangleF rectangleF = (RectangleF)arylPreRect[0];
			bool value = (bool)arylPreRect[1];
			RectangleF rectangleF2 = (RectangleF)arylRect[0];
			bool value2 = (bool)arylRect[1];
			PointF point;
			PointF value3;
			if (rectangleF.Y < rectangleF2.Y)
			{
				point = new PointF(value ? rectangleF.Right : rectangleF.Left, rectangleF.Bottom);
				if (value2)
				{
					value3 = new PointF(rectangleF2.Right, rectangleF2.Top);
				}
				else
				{
					value3 = new PointF(rectangleF2.Left, rectangleF2.Top);
				}
			}
			else
			{
				point = new PointF(value ? rectangleF.Right : rectangleF.Left, rectangleF.Top);
				if (value2)
				{
					value3 = new PointF(rectangleF2.Right, rectangleF2.Bottom);
				}
				else
				{
					value3 = new PointF(rectangleF2.Left, rectangleF2.Bottom);
				}
			}
			ShapeDrawing2.FillLine(graph, point, value3, serie.bwyv());
		}
		// An empty current list leaves the older rectangle in place. arylPreRect is passed by ref
		// so the replacement reaches the caller's loop.
		if (arylRect.Count > 0)
		{
			arylPreRect = arylRect;
		}
	}

	/// <summary>
	/// Date-axis form of CollectStackedBars, combining its stacking and segment rules with the
	/// period-based placement of CollectDateBarRects. xPos is the zero position computed by the
	/// caller. The stacked-series lookup runs inside the category loop, and a -1 index returns the
	/// entries collected so far.
	/// </summary>
	private static ArrayList CollectStackedDateBars(Canvas graph, ChartContext plot, ChartSeries3 serie, Rectangle rImage, float xPos)
	{
		AxisGroup axisGroup = serie.bwyy();
		ChartType2 chartType = ChartType2.BarStacked;
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		int seriesCount;
		ArrayList labelExtents;
		if (axisGroup == AxisGroup.cojc)
		{
			categoryAxis = plot.axnk();
			valueAxis = plot.axns();
			seriesCount = allSeries.azfm(AxisGroup.cojc, chartType);
			labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfl(), plot.aded());
		}
		else
		{
			categoryAxis = plot.axnl();
			valueAxis = plot.axnt();
			seriesCount = allSeries.azfm(AxisGroup.Secondary, chartType);
			labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfm(), plot.aded());
		}
		float overlap = serie.knx() / 100f;
		float gapWidth = serie.knv() / 100f;
		ArrayList result = new ArrayList();
		int count = labelExtents.Count;
		DateUnit baseUnit = categoryAxis.aaxg();
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int categoryCount;
		if (categoryAxis.aaxb() || plot.addc())
		{
			categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded()) + 1;
		}
		else
		{
			categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded());
			if (categoryCount == 0)
			{
				categoryCount = 1;
			}
		}
		double categoryHeight = (double)rImage.Height / (double)categoryCount;
		ArrayList previousRects = new ArrayList();
		for (int i = 0; i < count; i++)
		{
			DataPoint2 point = serie.bwyn().GetItem(i);
			float barHeight = (float)(categoryHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth));
			float overlapHeight = barHeight * overlap;
			float gapHeight = barHeight * gapWidth;
			// The extent text must parse as an integer date. It is snapped to its period start and
			// counted in periods from minDate to give the band offset.
			int date = int.Parse(labelExtents[i].ToString());
			date = AxisPainter.GetPeriodStart(baseUnit, date, plot.aded());
			int periods = AxisPainter.DateDifference(baseUnit, date, minDate, plot.aded());
			float position = (float)(categoryHeight * periods);
			if (!categoryAxis.aaxb() && !plot.addc())
			{
				position -= (float)(categoryHeight / 2.0);
			}
			float barY;
			if (categoryAxis.aaxo())
			{
				barY = (float)(rImage.Y + position + gapHeight / 2f);
			}
			else
			{
				barY = rImage.Y + rImage.Height - barHeight - position - gapHeight / 2f;
			}
			IList stackedSeries = allSeries.azfo(axisGroup, chartType);
			int seriesIndex = allSeries.azfl(serie, axisGroup, chartType);
			if (seriesIndex == -1)
			{
				return result;
			}
			int seriesId = serie.bwzc();
			if (categoryAxis.aaxo())
			{
				barY += seriesIndex * (barHeight - overlapHeight);
			}
			else
			{
				barY -= seriesIndex * (barHeight - overlapHeight);
			}
			ArrayList currentRects = new ArrayList();
			if (point != null)
			{
				double value = point.bnrv();
				// Stacking sums the same earlier series as the non-date path, reading their points
				// at the extent position i.
				double stackedValue = value;
				if (value >= 0.0)
				{
					for (int j = 0; j < seriesIndex; j++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[j]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue > 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				else
				{
					for (int k = 0; k < seriesIndex; k++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue <= 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				float width = (float)(Math.Abs(value) / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
				float stackedWidth = (float)(Math.Abs(stackedValue) / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
				bool flag = false;
				if (width == 0f)
				{
					flag = true;
				}
				DataLabel3 errorBar = serie.bwyf();
				PointF pointF = new PointF(xPos, barY + barHeight / 2f);
				double plusValue = 0.0;
				double minusValue = 0.0;
				float plusLength = 0f;
				float minusLength = 0f;
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.dwva:
						plusValue = errorBar.rwd();
						minusValue = plusValue;
						break;
					case ValueMode.dtmo:
						plusValue = errorBar.rwd() * value / 100.0;
						minusValue = plusValue;
						break;
					case ValueMode.dtqa:
						plusValue = ((errorBar.rwf().Count > i) ? errorBar.budw(errorBar.rwf()[i]) : 0.0);
						minusValue = ((errorBar.rwg().Count > i) ? errorBar.budw(errorBar.rwg()[i]) : 0.0);
						break;
					}
					plusLength = (float)plusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					minusLength = (float)minusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					if (!valueAxis.aaxo())
					{
						if (value <= 0.0)
						{
							pointF.X -= stackedWidth;
						}
						else
						{
							pointF.X += stackedWidth;
						}
					}
					else if (value <= 0.0)
					{
						pointF.X += stackedWidth;
					}
					else
					{
						pointF.X -= stackedWidth;
					}
					errorBar.budw(pointF, plusLength, minusLength);
				}
				float barX;
				if (!valueAxis.aaxo())
				{
					// Same segment placement as CollectStackedBars: the segment runs from the
					// previous stack end to the new one, mirrored under aaxo().
					barX = ((value >= 0.0) ? (xPos + stackedWidth - width) : (xPos - stackedWidth));
				}
				else
				{
					barX = ((value >= 0.0) ? (xPos - stackedWidth) : (xPos + stackedWidth - width));
				}
				RectangleF rectangleF = new RectangleF(barX, barY, width, barHeight);
				RectangleF rectFlash = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				// Clipping follows the date path of CollectDateBarRects: vertical trimming first,
				// and a horizontal overlap is required.
				if (rectangleF.Y < rImage.Y)
				{
					rectangleF.Height -= rImage.Y - rectangleF.Y;
					rectangleF.Y = rImage.Y;
				}
				if (rectangleF.Bottom > rImage.Bottom + 1)
				{
					rectangleF.Height -= rectangleF.Bottom - rImage.Bottom;
				}
				if (rectangleF.Right >= rImage.X && rectangleF.Left <= rImage.Right)
				{
					if (rectangleF.X < rImage.X)
					{
						rectangleF.Width -= rImage.X - rectangleF.X;
						rectangleF.X = rImage.X;
					}
					else if (rectangleF.Right > rImage.Right)
					{
						rectangleF.Width -= rectangleF.Right - rImage.Right;
					}
					if (rectangleF.Height + 1f >= (barHeight - 1f) / 3f)
					{
						if (!flag)
						{
							DrawBar(graph, point, rectangleF, plot.axnx(serie.kpt()).cbfp(seriesId), xPos, valueAxis);
						}
						bool showLeft;
						// Uses the same centre-based side test and the same bnrj() label rule as
						// CollectStackedBars.
						if (rectFlash.X + rectFlash.Width / 2f < xPos)
						{
							showLeft = false;
						}
						else if (value != 0.0)
						{
							showLeft = true;
						}
						else if (valueAxis.aaxo())
						{
							showLeft = false;
						}
						else
						{
							showLeft = true;
						}
						object[] item = new object[4] { seriesId, i, rectFlash, showLeft };
						if (!point.bnrj())
						{
							result.Add(item);
						}
						if (serie.kop())
						{
							currentRects.Add(rectangleF);
							currentRects.Add(showLeft);
						}
					}
				}
			}
			// Runs for every extent, so date gaps and dropped bars carry the previous rectangle
			// forward to the next connector.
			DrawSeriesLine(graph, serie, ref previousRects, currentRects);
		}
		return result;
	}

	/// <summary>
	/// Percent-stacked bars. The segment layout matches CollectStackedBars, but each value and
	/// running end becomes its share of the category's total absolute value times 100 before
	/// scaling to pixels. A full stack therefore measures 100 axis units.
	/// </summary>
	internal static ArrayList CollectPercentBars(Canvas graph, ChartContext plot, ChartSeries3 serie, Rectangle rImage, int displayBarCount)
	{
		AxisGroup axisGroup = serie.bwyy();
		ChartType2 chartType = ChartType2.BarPercentStacked;
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		int seriesCount;
		if (axisGroup == AxisGroup.cojc)
		{
			categoryAxis = plot.axnk();
			valueAxis = plot.axns();
			seriesCount = allSeries.azfm(AxisGroup.cojc, chartType);
		}
		else
		{
			categoryAxis = plot.axnl();
			valueAxis = plot.axnt();
			seriesCount = allSeries.azfm(AxisGroup.Secondary, chartType);
		}
		float xPos = 0f;
		if (valueAxis.aaxo())
		{
			xPos = rImage.X + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
		}
		else
		{
			xPos = rImage.Right - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
		}
		if (categoryAxis.aaxh() == AxisKind3.admd)
		{
			return CollectPercentDateBars(graph, plot, serie, rImage, xPos);
		}
		float overlap = serie.knx() / 100f;
		float gapWidth = serie.knv() / 100f;
		ArrayList result = new ArrayList();
		int categoryCount;
		if (categoryAxis.aaxb() || plot.addc())
		{
			categoryCount = displayBarCount;
		}
		else
		{
			categoryCount = displayBarCount - 1;
			if (categoryCount == 0)
			{
				categoryCount = 1;
			}
		}
		double categoryHeight = (double)rImage.Height / (double)categoryCount;
		IList stackedSeries = allSeries.azfo(axisGroup, chartType);
		int seriesIndex = allSeries.azfl(serie, axisGroup, chartType);
		if (seriesIndex == -1)
		{
			return result;
		}
		int seriesId = serie.bwzc();
		ArrayList previousRects = new ArrayList();
		ItemCollection7 points = serie.bwyn();
		for (int i = 0; i < points.Count; i++)
		{
			DataPoint2 point = points.GetItem(i);
			float barHeight = (float)categoryHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth);
			float overlapHeight = barHeight * overlap;
			float gapHeight = barHeight * gapWidth;
			float offset = seriesIndex * (barHeight - overlapHeight);
			float barY = (float)categoryHeight * i + gapHeight / 2f + offset;
			if (!categoryAxis.aaxb() && !plot.addc())
			{
				barY -= (float)(categoryHeight / 2.0);
			}
			if (!categoryAxis.aaxo())
			{
				barY = rImage.Y + rImage.Height - barY - barHeight;
			}
			else
			{
				barY = rImage.Y + barY;
			}
			ArrayList currentRects = new ArrayList();
			if (point != null)
			{
				double value = point.bnrv();
				double stackedValue = value;
				// total is the sum of absolute values of every stacked series at this index,
				// including this series and the ones after it.
				double total = 0.0;
				if (value >= 0.0)
				{
					for (int j = 0; j < seriesIndex; j++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[j]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue > 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				else
				{
					for (int k = 0; k < seriesIndex; k++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue <= 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				// With values 30, 10 and 60 the total is 100. For the second series stackedValue
				// is 40, so on a 0..100 axis of 400 pixels the width is 40 and stackedWidth is
				// 160.
				for (int l = 0; l < stackedSeries.Count; l++)
				{
					DataPoint2 other = ((ChartSeries3)stackedSeries[l]).bwyn().GetItem(i);
					if (other != null)
					{
						double otherValue = other.bnrv();
						total += Math.Abs(otherValue);
					}
				}
				float width = 0f;
				float stackedWidth = 0f;
				// A zero total leaves both widths at 0, so the bar is not painted, though it can
				// still be labelled.
				if (total != 0.0)
				{
					width = (float)(Math.Abs(value) * 100.0 / total / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
					stackedWidth = (float)(Math.Abs(stackedValue) * 100.0 / total / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
				}
				bool flag = false;
				if (width == 0f)
				{
					flag = true;
				}
				DataLabel3 errorBar = serie.bwyf();
				PointF pointF = new PointF(xPos, barY + barHeight / 2f);
				double plusValue = 0.0;
				double minusValue = 0.0;
				float plusLength = 0f;
				float minusLength = 0f;
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.dwva:
						plusValue = errorBar.rwd();
						minusValue = plusValue;
						break;
					case ValueMode.dtmo:
						plusValue = errorBar.rwd() * value / 100.0;
						minusValue = plusValue;
						break;
					case ValueMode.dtqa:
						plusValue = ((errorBar.rwf().Count > i) ? errorBar.budw(errorBar.rwf()[i]) : 0.0);
						minusValue = ((errorBar.rwg().Count > i) ? errorBar.budw(errorBar.rwg()[i]) : 0.0);
						break;
					}
					// Error amounts are rescaled by the same 100/total factor, and a zero total
					// makes them 0. A fixed amount of 5 on a total of 200 becomes 2.5.
					minusValue = ((total != 0.0) ? (minusValue * 100.0 / total) : 0.0);
					plusValue = ((total != 0.0) ? (plusValue * 100.0 / total) : 0.0);
					plusLength = (float)plusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					minusLength = (float)minusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					if (!valueAxis.aaxo())
					{
						if (value <= 0.0)
						{
							pointF.X -= stackedWidth;
						}
						else
						{
							pointF.X += stackedWidth;
						}
					}
					else if (value <= 0.0)
					{
						pointF.X += stackedWidth;
					}
					else
					{
						pointF.X -= stackedWidth;
					}
					errorBar.budw(pointF, plusLength, minusLength);
				}
				float barX;
				if (!valueAxis.aaxo())
				{
					// Same segment placement and direction rules as CollectStackedBars, now on
					// percent widths.
					barX = ((value >= 0.0) ? (xPos + stackedWidth - width) : (xPos - stackedWidth));
				}
				else
				{
					barX = ((value >= 0.0) ? (xPos - stackedWidth) : (xPos + stackedWidth - width));
				}
				RectangleF rectangleF = new RectangleF(barX, barY, width, barHeight);
				RectangleF rectFlash = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				if (rectangleF.X < rImage.X)
				{
					rectangleF.Width -= rImage.X - rectangleF.X;
					rectangleF.X = rImage.X;
				}
				if (rectangleF.Right > rImage.Right + 1)
				{
					rectangleF.Width -= rectangleF.Right - rImage.Right;
				}
				if (rectangleF.Bottom >= rImage.Y && rectangleF.Y <= rImage.Bottom)
				{
					if (rectangleF.Y < rImage.Y)
					{
						rectangleF.Height -= rImage.Y - rectangleF.Y;
						rectangleF.Y = rImage.Y;
					}
					else if (rectangleF.Bottom > rImage.Bottom)
					{
						rectangleF.Height -= rectangleF.Bottom - rImage.Bottom;
					}
					if (rectangleF.Height + 1f >= (barHeight - 1f) / 3f)
					{
						if (!flag)
						{
							DrawBar(graph, point, rectangleF, plot.axnx(serie.kpt()).cbfp(seriesId), xPos, valueAxis);
						}
						bool showLeft;
						// Uses the centre-based side test of the stacked path, and bnrj() points
						// are painted without label entries.
						if (rectFlash.X + rectFlash.Width / 2f < xPos)
						{
							showLeft = false;
						}
						else if (value != 0.0)
						{
							showLeft = true;
						}
						else if (valueAxis.aaxo())
						{
							showLeft = false;
						}
						else
						{
							showLeft = true;
						}
						object[] item = new object[4] { seriesId, i, rectFlash, showLeft };
						if (!point.bnrj())
						{
							result.Add(item);
						}
						if (serie.kop())
						{
							currentRects.Add(rectangleF);
							currentRects.Add(showLeft);
						}
					}
				}
			}
			// Connector lines join the clipped percent segments in the same way as in the stacked
			// path.
			DrawSeriesLine(graph, serie, ref previousRects, currentRects);
		}
		return result;
	}

	/// <summary>
	/// Date-axis form of CollectPercentBars. It computes percent shares as that method does, places
	/// bars by date periods as CollectDateBarRects does, and uses the same in-loop stacked lookup
	/// that returns early on -1.
	/// </summary>
	private static ArrayList CollectPercentDateBars(Canvas graph, ChartContext plot, ChartSeries3 serie, Rectangle rImage, float xPos)
	{
		AxisGroup axisGroup = serie.bwyy();
		ChartType2 chartType = ChartType2.BarPercentStacked;
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		int seriesCount;
		ArrayList labelExtents;
		if (axisGroup == AxisGroup.cojc)
		{
			categoryAxis = plot.axnk();
			valueAxis = plot.axns();
			seriesCount = allSeries.azfm(AxisGroup.cojc, chartType);
			labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfl(), plot.aded());
		}
		else
		{
			categoryAxis = plot.axnl();
			valueAxis = plot.axnt();
			seriesCount = allSeries.azfm(AxisGroup.Secondary, chartType);
			labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfm(), plot.aded());
		}
		float overlap = serie.knx() / 100f;
		float gapWidth = serie.knv() / 100f;
		ArrayList result = new ArrayList();
		int count = labelExtents.Count;
		DateUnit baseUnit = categoryAxis.aaxg();
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int categoryCount;
		if (categoryAxis.aaxb() || plot.addc())
		{
			categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded()) + 1;
		}
		else
		{
			categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded());
			if (categoryCount == 0)
			{
				categoryCount = 1;
			}
		}
		double categoryHeight = (double)rImage.Height / (double)categoryCount;
		ArrayList previousRects = new ArrayList();
		for (int i = 0; i < count; i++)
		{
			DataPoint2 point = serie.bwyn().GetItem(i);
			float barHeight = (float)(categoryHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth));
			float overlapHeight = barHeight * overlap;
			float gapHeight = barHeight * gapWidth;
			int date = int.Parse(labelExtents[i].ToString());
			date = AxisPainter.GetPeriodStart(baseUnit, date, plot.aded());
			int periods = AxisPainter.DateDifference(baseUnit, date, minDate, plot.aded());
			float position = (float)(categoryHeight * periods);
			if (!categoryAxis.aaxb() && !plot.addc())
			{
				position -= (float)(categoryHeight / 2.0);
			}
			float barY;
			if (categoryAxis.aaxo())
			{
				barY = (float)(rImage.Y + position + gapHeight / 2f);
			}
			else
			{
				barY = rImage.Y + rImage.Height - barHeight - position - gapHeight / 2f;
			}
			IList stackedSeries = allSeries.azfo(axisGroup, chartType);
			int seriesIndex = allSeries.azfl(serie, axisGroup, chartType);
			if (seriesIndex == -1)
			{
				return result;
			}
			int seriesId = serie.bwzc();
			if (categoryAxis.aaxo())
			{
				barY += seriesIndex * (barHeight - overlapHeight);
			}
			else
			{
				barY -= seriesIndex * (barHeight - overlapHeight);
			}
			ArrayList currentRects = new ArrayList();
			if (point != null)
			{
				double value = point.bnrv();
				double stackedValue = value;
				double total = 0.0;
				if (value >= 0.0)
				{
					for (int j = 0; j < seriesIndex; j++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[j]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue > 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				else
				{
					for (int k = 0; k < seriesIndex; k++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(i);
						if (other != null)
						{
							double otherValue = other.bnrv();
							if (otherValue <= 0.0)
							{
								stackedValue += otherValue;
							}
						}
					}
				}
				// The total covers every stacked series at extent index i, so each category's
				// shares add to 100 in absolute terms.
				for (int l = 0; l < stackedSeries.Count; l++)
				{
					DataPoint2 other = ((ChartSeries3)stackedSeries[l]).bwyn().GetItem(i);
					if (other != null)
					{
						double otherValue = other.bnrv();
						total += Math.Abs(otherValue);
					}
				}
				float width = 0f;
				float stackedWidth = 0f;
				if (total != 0.0)
				{
					width = (float)(Math.Abs(value) * 100.0 / total / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
					stackedWidth = (float)(Math.Abs(stackedValue) * 100.0 / total / (valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width);
				}
				bool flag = false;
				if (width == 0f)
				{
					flag = true;
				}
				DataLabel3 errorBar = serie.bwyf();
				PointF pointF = new PointF(xPos, barY + barHeight / 2f);
				double plusValue = 0.0;
				double minusValue = 0.0;
				float plusLength = 0f;
				float minusLength = 0f;
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.dwva:
						plusValue = errorBar.rwd();
						minusValue = plusValue;
						break;
					case ValueMode.dtmo:
						plusValue = errorBar.rwd() * value / 100.0;
						minusValue = plusValue;
						break;
					case ValueMode.dtqa:
						plusValue = ((errorBar.rwf().Count > i) ? errorBar.budw(errorBar.rwf()[i]) : 0.0);
						minusValue = ((errorBar.rwg().Count > i) ? errorBar.budw(errorBar.rwg()[i]) : 0.0);
						break;
					}
					// As in CollectPercentBars, error amounts become percent of the total, or 0
					// when the total is 0.
					minusValue = ((total != 0.0) ? (minusValue * 100.0 / total) : 0.0);
					plusValue = ((total != 0.0) ? (plusValue * 100.0 / total) : 0.0);
					plusLength = (float)plusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					minusLength = (float)minusValue / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rImage.Width;
					if (!valueAxis.aaxo())
					{
						if (value <= 0.0)
						{
							pointF.X -= stackedWidth;
						}
						else
						{
							pointF.X += stackedWidth;
						}
					}
					else if (value <= 0.0)
					{
						pointF.X += stackedWidth;
					}
					else
					{
						pointF.X -= stackedWidth;
					}
					errorBar.budw(pointF, plusLength, minusLength);
				}
				float barX;
				if (!valueAxis.aaxo())
				{
					barX = ((value >= 0.0) ? (xPos + stackedWidth - width) : (xPos - stackedWidth));
				}
				else
				{
					barX = ((value >= 0.0) ? (xPos - stackedWidth) : (xPos + stackedWidth - width));
				}
				RectangleF rectangleF = new RectangleF(barX, barY, width, barHeight);
				RectangleF rectFlash = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				if (rectangleF.Y < rImage.Y)
				{
					rectangleF.Height -= rImage.Y - rectangleF.Y;
					rectangleF.Y = rImage.Y;
				}
				if (rectangleF.Bottom > rImage.Bottom + 1)
				{
					rectangleF.Height -= rectangleF.Bottom - rImage.Bottom;
				}
				if (rectangleF.Right >= rImage.X && rectangleF.Left <= rImage.Right)
				{
					if (rectangleF.X < rImage.X)
					{
						rectangleF.Width -= rImage.X - rectangleF.X;
						rectangleF.X = rImage.X;
					}
					else if (rectangleF.Right > rImage.Right)
					{
						rectangleF.Width -= rectangleF.Right - rImage.Right;
					}
					if (rectangleF.Height + 1f >= (barHeight - 1f) / 3f)
					{
						if (!flag)
						{
							DrawBar(graph, point, rectangleF, plot.axnx(serie.kpt()).cbfp(seriesId), xPos, valueAxis);
						}
						bool showLeft;
						if (rectFlash.X + rectFlash.Width / 2f < xPos)
						{
							showLeft = false;
						}
						else if (value != 0.0)
						{
							showLeft = true;
						}
						else if (valueAxis.aaxo())
						{
							showLeft = false;
						}
						else
						{
							showLeft = true;
						}
						object[] item = new object[4] { seriesId, i, rectFlash, showLeft };
						if (!point.bnrj())
						{
							result.Add(item);
						}
						if (serie.kop())
						{
							currentRects.Add(rectangleF);
							currentRects.Add(showLeft);
						}
					}
				}
			}
			// Each extent calls the connector step, whether or not it recorded a bar.
			DrawSeriesLine(graph, serie, ref previousRects, currentRects);
		}
		return result;
	}

	/// <summary>
	/// Draws one 3D box or cylinder per point, placing all series from azft() side by side within
	/// each category through the plot's axnw() layout. Shapes are drawn category by category in
	/// series order. Labels are drawn only after every shape, so no later shape covers them.
	/// </summary>
	internal static void PlaceLineSeriesPoints(Canvas graph, ChartContext plot, float xPos, double crossValue, int displayBarCount)
	{
		SeriesCollection3 allSeries = plot.axnq();
		int seriesTotal = allSeries.Count;
		Axis2 valueAxis = plot.axns();
		Axis2 categoryAxis = plot.axnk();
		if (categoryAxis.aaxh() == AxisKind3.admd)
		{
			PlaceDateSeriesPoints(graph, plot, xPos, crossValue);
			return;
		}
		ArrayList labels = new ArrayList();
		// categoryHeight divides the layout's label spacing by displayBarCount. barWidth comes
		// from ComputeScale for displayBarCount categories and seriesTotal series, and the gap is
		// adcv() percent of it.
		float categoryHeight = plot.axnw().GetLabelSpacing() / displayBarCount;
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		crossValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(crossValue) : crossValue);
		float barWidth = plot.axnw().ComputeScale(true, displayBarCount, seriesTotal);
		float depth = plot.axnw().GetAdjustedHeight();
		float gap = barWidth * plot.adcv() / 100f;
		for (int i = 0; i < displayBarCount; i++)
		{
			IList seriesList = allSeries.azft();
			for (int j = 0; j < seriesList.Count; j++)
			{
				ChartSeries3 series = (ChartSeries3)seriesList[j];
				int seriesId = series.bwzc();
				float offset = j * barWidth;
				// Series j sits j bar widths past the category start, measured from
				// GetPositionY(). Category 2 with spacing 50, gap 6, bar width 10 and series 1
				// gives 100 + 3 + 10 = 113 below that base value.
				float barY = categoryHeight * i + gap / 2f + offset;
				barY = plot.axnw().GetPositionY() - barY;
				ItemCollection7 points = series.bwyn();
				int dataIndex = i;
				// With aaxo() on the category axis, the data index is reversed, so slot 0 draws
				// the last point while the slot positions stay fixed.
				if (categoryAxis.aaxo())
				{
					dataIndex = displayBarCount - 1 - dataIndex;
				}
				DataPoint2 point = points.GetItem(dataIndex);
				// Points that are null or report bnrj() or bxpi() are neither drawn nor labelled.
				if (point != null && !point.bnrj() && !point.bxpi())
				{
					// The point value passes through the value axis bnuk() before the crossing
					// value is subtracted. The length is a share of GetBarWidth() and is negated
					// under aaxo(), so the shape extends the other way.
					float barLength = (float)((valueAxis.bnuk(point.bnrv()) - crossValue) / (maxValue - minValue) * plot.axnw().GetBarWidth());
					if (valueAxis.aaxo())
					{
						barLength = 0f - barLength;
					}
					DrawShape(graph, point, plot, barY, barWidth, depth, xPos, barLength, double.NaN);
					PointF labelPoint = GetBarLabelPoint(plot, barY, barWidth, depth, xPos, barLength);
					// Label entries are [series id, data index, label point]. DrawPointLabels
					// reads them after both loops finish.
					object[] item = new object[3] { seriesId, dataIndex, labelPoint };
					labels.Add(item);
				}
			}
		}
		DrawPointLabels(graph, plot, labels);
	}

	/// <summary>
	/// Date-axis form of PlaceLineSeriesPoints. Bands are the period count between the axis minimum
	/// and maximum plus one. Label extents come from the primary list azfl(), and each extent's
	/// period offset from the minimum picks its band.
	/// </summary>
	private static void PlaceDateSeriesPoints(Canvas graph, ChartContext plot, float xPos, double crossValue)
	{
		SeriesCollection3 allSeries = plot.axnq();
		ChartLayout layout = plot.axnw();
		int seriesTotal = allSeries.Count;
		Axis2 valueAxis = plot.axns();
		Axis2 categoryAxis = plot.axnk();
		ArrayList labels = new ArrayList();
		int maxDate = (int)categoryAxis.aaxw();
		int minDate = (int)categoryAxis.aaya();
		DateUnit baseUnit = categoryAxis.aaxg();
		int categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded()) + 1;
		float categoryHeight = layout.GetLabelSpacing() / categoryCount;
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		crossValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(crossValue) : crossValue);
		float barWidth = plot.axnw().ComputeScale(true, categoryCount, seriesTotal);
		float depth = plot.axnw().GetAdjustedHeight();
		float gap = barWidth * plot.adcv() / 100f;
		ArrayList labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfl(), plot.aded());
		int count = labelExtents.Count;
		for (int i = 0; i < count; i++)
		{
			int date = int.Parse(labelExtents[i].ToString());
			date = AxisPainter.GetPeriodStart(baseUnit, date, plot.aded());
			int periods = AxisPainter.DateDifference(baseUnit, date, (int)categoryAxis.aaya(), plot.aded());
			float barY = (float)(categoryHeight * periods) + gap / 2f;
			// The base is raised by one bar width, and each series subtracts one bar width before
			// drawing. Series 0 therefore sits at the base (base + w - w) and series j sits j bar
			// widths away, matching the non-date layout.
			barY = plot.axnw().GetPositionY() - barY + barWidth;
			IList seriesList = allSeries.azft();
			for (int j = 0; j < seriesList.Count; j++)
			{
				ChartSeries3 series = (ChartSeries3)seriesList[j];
				int seriesId = series.bwzc();
				float offset = barWidth;
				barY -= offset;
				ItemCollection7 points = series.bwyn();
				int dataIndex = i;
				if (categoryAxis.aaxo())
				{
					// Under aaxo() the index reverses against the extent count, so with 5 extents,
					// extent 0 reads point 4.
					dataIndex = count - 1 - dataIndex;
				}
				DataPoint2 point = points.GetItem(dataIndex);
				if (point != null && !point.bnrj() && !point.bxpi())
				{
					float barLength = (float)((valueAxis.bnuk(point.bnrv()) - crossValue) / (maxValue - minValue) * plot.axnw().GetBarWidth());
					if (valueAxis.aaxo())
					{
						barLength = 0f - barLength;
					}
					DrawShape(graph, point, plot, barY, barWidth, depth, xPos, barLength, double.NaN);
					PointF labelPoint = GetBarLabelPoint(plot, barY, barWidth, depth, xPos, barLength);
					object[] item = new object[3] { seriesId, dataIndex, labelPoint };
					labels.Add(item);
				}
			}
		}
		DrawPointLabels(graph, plot, labels);
	}

	/// <summary>
	/// 3D stacked shapes. For each category, every series' segment is clamped by
	/// ClampStackedValues, placed after the running total, clipped to the layout's horizontal
	/// extent and queued. The queue is kept sorted by segment end and drawn before the next
	/// category starts. Labels for all segments are drawn last.
	/// </summary>
	internal static void DrawStackedBars3D(Canvas graph, ChartContext plot, double crossValue, int displayBarCount)
	{
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 valueAxis = plot.axns();
		Axis2 categoryAxis = plot.axnk();
		float xPos = 0f;
		// xPos is the pixel of value 0, measured from GetPositionX(). With aaxo() it uses the
		// share of aaxw(); otherwise it uses the share of aaya(). A range of -50..100 on 300
		// pixels without aaxo() gives GetPositionX() + 100.
		if (plot.axns().aaxo())
		{
			xPos = plot.axnw().GetPositionX() + (float)Math.Abs(valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * plot.axnw().GetBarWidth();
		}
		else
		{
			xPos = plot.axnw().GetPositionX() + (float)Math.Abs(valueAxis.aaya() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * plot.axnw().GetBarWidth();
		}
		if (categoryAxis.aaxh() == AxisKind3.admd)
		{
			DrawStackedDateBars3D(graph, plot, xPos, crossValue);
			return;
		}
		ArrayList labels = new ArrayList();
		float categoryHeight = plot.axnw().GetLabelSpacing() / displayBarCount;
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		// ComputeScale is given one series per category because stacked segments share one slot.
		float barWidth = plot.axnw().ComputeScale(true, displayBarCount, 1);
		float depth = plot.axnw().GetAdjustedHeight();
		float gap = barWidth * plot.adcv() / 100f;
		for (int i = 0; i < displayBarCount; i++)
		{
			ArrayList pending = new ArrayList();
			IList seriesList = allSeries.azft();
			for (int j = 0; j < seriesList.Count; j++)
			{
				ChartSeries3 series = (ChartSeries3)seriesList[j];
				int seriesId = series.bwzc();
				float barY = categoryHeight * i + gap / 2f;
				barY = plot.axnw().GetPositionY() - barY;
				ItemCollection7 points = series.bwyn();
				int dataIndex = i;
				if (categoryAxis.aaxo())
				{
					dataIndex = displayBarCount - 1 - dataIndex;
				}
				DataPoint2 point = points.GetItem(dataIndex);
				int seriesPosition = j;
				if (point != null && !point.bnrj() && !point.bxpi())
				{
					double value = point.bnrv();
					double stacked;
					// ClampStackedValues may change value and supplies stacked. A false result
					// skips the point entirely, including its label.
					if (ChartGeometry.ClampStackedValues(ref value, out stacked, seriesList, seriesPosition, dataIndex, valueAxis.aaxw(), valueAxis.aaya()))
					{
						float barLength = (float)(value / (maxValue - minValue) * plot.axnw().GetBarWidth());
						float stackedLength = (float)(stacked / (maxValue - minValue) * plot.axnw().GetBarWidth());
						float barStart;
						if (valueAxis.aaxo())
						{
							// barStart is where the earlier part of the stack ends, stackedLength
							// - barLength past xPos. Under aaxo() it is mirrored and the length
							// negated, so the segment extends left.
							barStart = xPos - (stackedLength - barLength);
							barLength = 0f - barLength;
						}
						else
						{
							barStart = xPos + (stackedLength - barLength);
						}
						// Both ends are clamped to [GetPositionX(), GetPositionX() +
						// GetBarWidth()] and the length is recomputed. A segment wholly outside
						// that range becomes zero length at the nearer edge.
						float barEnd = barStart + barLength;
						if (barStart < plot.axnw().GetPositionX())
						{
							barStart = plot.axnw().GetPositionX();
						}
						if (barStart > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
						{
							barStart = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
						}
						if (barEnd < plot.axnw().GetPositionX())
						{
							barEnd = plot.axnw().GetPositionX();
						}
						if (barEnd > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
						{
							barEnd = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
						}
						barLength = barEnd - barStart;
						// Shape entries are [point, barY, barStart, barLength, stacked].
						// InsertByBarEnd and the drawing loop read these slots by position.
						object[] shape = new object[5] { point, barY, barStart, barLength, stacked };
						InsertByBarEnd(value, shape, pending, valueAxis);
						PointF labelPoint = GetStackedLabelPoint(plot, barY, barWidth, depth, barStart, barLength);
						object[] item = new object[3] { seriesId, dataIndex, labelPoint };
						labels.Add(item);
					}
				}
			}
			// The shapes are drawn in order of increasing end X, so within a category segments
			// ending further left are painted first.
			for (int k = 0; k < pending.Count; k++)
			{
				object[] shape = (object[])pending[k];
				DataPoint2 shapePoint = (DataPoint2)shape[0];
				// Slots 1 to 3 are unboxed as float and slot 4 as double, matching the types
				// stored, so storing another numeric type in a slot would make these casts fail.
				DrawShape(graph, shapePoint, plot, (float)shape[1], barWidth, depth, (float)shape[2], (float)shape[3], (double)shape[4]);
			}
			pending.Clear();
		}
		DrawPointLabels(graph, plot, labels);
	}

	/// <summary>
	/// Date-axis form of DrawStackedBars3D. Bands are date periods, all series in a band share
	/// barY, and the index reversal under aaxo() uses the extent count.
	/// </summary>
	private static void DrawStackedDateBars3D(Canvas graph, ChartContext plot, float xPos, double crossValue)
	{
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 valueAxis = plot.axns();
		Axis2 categoryAxis = plot.axnk();
		ArrayList labels = new ArrayList();
		int maxDate = (int)categoryAxis.aaxw();
		int minDate = (int)categoryAxis.aaya();
		DateUnit baseUnit = categoryAxis.aaxg();
		int categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded()) + 1;
		float categoryHeight = plot.axnw().GetLabelSpacing() / categoryCount;
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		float barWidth = plot.axnw().ComputeScale(true, categoryCount, 1);
		float depth = plot.axnw().GetAdjustedHeight();
		float gap = barWidth * plot.adcv() / 100f;
		ArrayList labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfl(), plot.aded());
		int count = labelExtents.Count;
		for (int i = 0; i < count; i++)
		{
			ArrayList pending = new ArrayList();
			int date = int.Parse(labelExtents[i].ToString());
			date = AxisPainter.GetPeriodStart(baseUnit, date, plot.aded());
			int periods = AxisPainter.DateDifference(baseUnit, date, (int)categoryAxis.aaya(), plot.aded());
			float barY = (float)(categoryHeight * periods) + gap / 2f;
			barY = plot.axnw().GetPositionY() - barY;
			IList seriesList = allSeries.azft();
			for (int j = 0; j < seriesList.Count; j++)
			{
				ChartSeries3 series = (ChartSeries3)seriesList[j];
				int seriesId = series.bwzc();
				ItemCollection7 points = series.bwyn();
				int dataIndex = i;
				if (categoryAxis.aaxo())
				{
					dataIndex = count - 1 - dataIndex;
				}
				DataPoint2 point = points.GetItem(dataIndex);
				int seriesPosition = j;
				if (point != null && !point.bnrj() && !point.bxpi())
				{
					double value = point.bnrv();
					double stacked;
					if (ChartGeometry.ClampStackedValues(ref value, out stacked, seriesList, seriesPosition, dataIndex, valueAxis.aaxw(), valueAxis.aaya()))
					{
						float barLength = (float)(value / (maxValue - minValue) * plot.axnw().GetBarWidth());
						float stackedLength = (float)(stacked / (maxValue - minValue) * plot.axnw().GetBarWidth());
						float barStart;
						if (valueAxis.aaxo())
						{
							barStart = xPos - (stackedLength - barLength);
							barLength = 0f - barLength;
						}
						else
						{
							barStart = xPos + (stackedLength - barLength);
						}
						float barEnd = barStart + barLength;
						if (barStart < plot.axnw().GetPositionX())
						{
							barStart = plot.axnw().GetPositionX();
						}
						if (barStart > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
						{
							barStart = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
						}
						if (barEnd < plot.axnw().GetPositionX())
						{
							barEnd = plot.axnw().GetPositionX();
						}
						if (barEnd > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
						{
							barEnd = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
						}
						barLength = barEnd - barStart;
						object[] shape = new object[5] { point, barY, barStart, barLength, stacked };
						InsertByBarEnd(value, shape, pending, valueAxis);
						PointF labelPoint = GetStackedLabelPoint(plot, barY, barWidth, depth, barStart, barLength);
						object[] item = new object[3] { seriesId, dataIndex, labelPoint };
						labels.Add(item);
					}
				}
			}
			for (int k = 0; k < pending.Count; k++)
			{
				object[] shape = (object[])pending[k];
				DataPoint2 shapePoint = (DataPoint2)shape[0];
				// As in DrawStackedBars3D, the sorted queue for this band is drawn before moving
				// to the next extent.
				DrawShape(graph, shapePoint, plot, (float)shape[1], barWidth, depth, (float)shape[2], (float)shape[3], (double)shape[4]);
			}
			pending.Clear();
		}
		DrawPointLabels(graph, plot, labels);
	}

	/// <summary>
	/// 3D percent-stacked shapes. The method works like DrawStackedBars3D, with three differences:
	/// a point is skipped when SumAbsoluteValues gives 0 for its index, clamping uses
	/// ClampStackedValuesScaled with that total, and lengths are scaled by 100/total before the
	/// axis range.
	/// </summary>
	internal static void PlaceRadialPoints(Canvas graph, ChartContext plot, double crossValue, int displayBarCount)
	{
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 valueAxis = plot.axns();
		Axis2 categoryAxis = plot.axnk();
		float xPos = 0f;
		// Value 0 sits max/(max-min) of the bar width from the left with aaxo(), or the same
		// distance in from the right edge otherwise.
		if (plot.axns().aaxo())
		{
			xPos = plot.axnw().GetPositionX() + (float)Math.Abs(valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * plot.axnw().GetBarWidth();
		}
		else
		{
			xPos = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth() - (float)Math.Abs(valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * plot.axnw().GetBarWidth();
		}
		if (categoryAxis.aaxh() == AxisKind3.admd)
		{
			DrawPercentDateBars3D(graph, plot, xPos, crossValue);
			return;
		}
		ArrayList labels = new ArrayList();
		float categoryHeight = plot.axnw().GetLabelSpacing() / displayBarCount;
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		float barWidth = plot.axnw().ComputeScale(true, displayBarCount, 1);
		float depth = plot.axnw().GetAdjustedHeight();
		float gap = barWidth * plot.adcv() / 100f;
		for (int i = 0; i < displayBarCount; i++)
		{
			ArrayList pending = new ArrayList();
			IList seriesList = allSeries.azft();
			for (int j = 0; j < seriesList.Count; j++)
			{
				ChartSeries3 series = (ChartSeries3)seriesList[j];
				int seriesId = series.bwzc();
				float barY = categoryHeight * i + gap / 2f;
				barY = plot.axnw().GetPositionY() - barY;
				ItemCollection7 points = series.bwyn();
				int dataIndex = i;
				if (categoryAxis.aaxo())
				{
					dataIndex = displayBarCount - 1 - dataIndex;
				}
				DataPoint2 point = points.GetItem(dataIndex);
				int seriesPosition = j;
				if (point != null && !point.bnrj() && !point.bxpi())
				{
					double total = ChartGeometry.SumAbsoluteValues(seriesList, dataIndex);
					if (total != 0.0)
					{
						double value = point.bnrv();
						double stacked;
						if (ChartGeometry.ClampStackedValuesScaled(ref value, out stacked, seriesList, seriesPosition, dataIndex, (AxisSettings)valueAxis, total))
						{
							// For example, a total of 200, a value of 50, an axis of 0..100 and a
							// bar width of 300 give (50 * 100 / 200) / 100 * 300 = 75 pixels.
							float barLength = (float)(value * 100.0 / total / (maxValue - minValue) * plot.axnw().GetBarWidth());
							float stackedLength = (float)(stacked * 100.0 / total / (maxValue - minValue) * plot.axnw().GetBarWidth());
							float barStart;
							if (valueAxis.aaxo())
							{
								barStart = xPos - (stackedLength - barLength);
								barLength = 0f - barLength;
							}
							else
							{
								barStart = xPos + (stackedLength - barLength);
							}
							float barEnd = barStart + barLength;
							// End clamping to the layout's horizontal extent is the same as in
							// DrawStackedBars3D.
							if (barStart < plot.axnw().GetPositionX())
							{
								barStart = plot.axnw().GetPositionX();
							}
							if (barStart > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
							{
								barStart = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
							}
							if (barEnd < plot.axnw().GetPositionX())
							{
								barEnd = plot.axnw().GetPositionX();
							}
							if (barEnd > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
							{
								barEnd = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
							}
							barLength = barEnd - barStart;
							object[] shape = new object[5] { point, barY, barStart, barLength, stacked };
							InsertByBarEnd(value, shape, pending, valueAxis);
							PointF labelPoint = GetStackedLabelPoint(plot, barY, barWidth, depth, barStart, barLength);
							object[] item = new object[3] { seriesId, dataIndex, labelPoint };
							labels.Add(item);
						}
					}
				}
			}
			for (int k = 0; k < pending.Count; k++)
			{
				object[] shape = (object[])pending[k];
				DataPoint2 shapePoint = (DataPoint2)shape[0];
				DrawShape(graph, shapePoint, plot, (float)shape[1], barWidth, depth, (float)shape[2], (float)shape[3], (double)shape[4]);
			}
			pending.Clear();
		}
		DrawPointLabels(graph, plot, labels);
	}

	/// <summary>
	/// Date-axis form of PlaceRadialPoints, with band placement and index reversal as in
	/// DrawStackedDateBars3D.
	/// </summary>
	private static void DrawPercentDateBars3D(Canvas graph, ChartContext plot, float xPos, double crossValue)
	{
		SeriesCollection3 allSeries = plot.axnq();
		Axis2 valueAxis = plot.axns();
		Axis2 categoryAxis = plot.axnk();
		ArrayList labels = new ArrayList();
		int maxDate = (int)categoryAxis.aaxw();
		int minDate = (int)categoryAxis.aaya();
		DateUnit baseUnit = categoryAxis.aaxg();
		int categoryCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, plot.aded()) + 1;
		float categoryHeight = plot.axnw().GetLabelSpacing() / categoryCount;
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		float barWidth = plot.axnw().ComputeScale(true, categoryCount, 1);
		float depth = plot.axnw().GetAdjustedHeight();
		float gap = barWidth * plot.adcv() / 100f;
		ArrayList labelExtents = AxisScaleHelper.CollectLabelExtents((IList)plot.axnq().azfl(), plot.aded());
		int count = labelExtents.Count;
		for (int i = 0; i < count; i++)
		{
			ArrayList pending = new ArrayList();
			int date = int.Parse(labelExtents[i].ToString());
			date = AxisPainter.GetPeriodStart(baseUnit, date, plot.aded());
			int periods = AxisPainter.DateDifference(baseUnit, date, (int)categoryAxis.aaya(), plot.aded());
			float barY = (float)(categoryHeight * periods) + gap / 2f;
			barY = plot.axnw().GetPositionY() - barY;
			IList seriesList = allSeries.azft();
			for (int j = 0; j < seriesList.Count; j++)
			{
				ChartSeries3 series = (ChartSeries3)seriesList[j];
				int seriesId = series.bwzc();
				ItemCollection7 points = series.bwyn();
				int dataIndex = i;
				if (categoryAxis.aaxo())
				{
					dataIndex = count - 1 - dataIndex;
				}
				DataPoint2 point = points.GetItem(dataIndex);
				int seriesPosition = j;
				if (point != null && !point.bnrj() && !point.bxpi())
				{
					// A category index whose absolute values sum to 0 produces neither a shape nor
					// a label for any series.
					double total = ChartGeometry.SumAbsoluteValues(seriesList, dataIndex);
					if (total != 0.0)
					{
						double value = point.bnrv();
						double stacked;
						if (ChartGeometry.ClampStackedValuesScaled(ref value, out stacked, seriesList, seriesPosition, dataIndex, (AxisSettings)valueAxis, total))
						{
							float barLength = (float)(value * 100.0 / total / (maxValue - minValue) * plot.axnw().GetBarWidth());
							float stackedLength = (float)(stacked * 100.0 / total / (maxValue - minValue) * plot.axnw().GetBarWidth());
							float barStart;
							if (valueAxis.aaxo())
							{
								barStart = xPos - (stackedLength - barLength);
								barLength = 0f - barLength;
							}
							else
							{
								barStart = xPos + (stackedLength - barLength);
							}
							float barEnd = barStart + barLength;
							if (barStart < plot.axnw().GetPositionX())
							{
								barStart = plot.axnw().GetPositionX();
							}
							if (barStart > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
							{
								barStart = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
							}
							if (barEnd < plot.axnw().GetPositionX())
							{
								barEnd = plot.axnw().GetPositionX();
							}
							if (barEnd > plot.axnw().GetPositionX() + plot.axnw().GetBarWidth())
							{
								barEnd = plot.axnw().GetPositionX() + plot.axnw().GetBarWidth();
							}
							barLength = barEnd - barStart;
							object[] shape = new object[5] { point, barY, barStart, barLength, stacked };
							InsertByBarEnd(value, shape, pending, valueAxis);
							PointF labelPoint = GetStackedLabelPoint(plot, barY, barWidth, depth, barStart, barLength);
							object[] item = new object[3] { seriesId, dataIndex, labelPoint };
							labels.Add(item);
						}
					}
				}
			}
			for (int k = 0; k < pending.Count; k++)
			{
				object[] shape = (object[])pending[k];
				DataPoint2 shapePoint = (DataPoint2)shape[0];
				DrawShape(graph, shapePoint, plot, (float)shape[1], barWidth, depth, (float)shape[2], (float)shape[3], (double)shape[4]);
			}
			pending.Clear();
		}
		DrawPointLabels(graph, plot, labels);
	}

	/// <summary>
	/// Inserts a shape into a list kept in ascending order of end X (start + length). On an equal
	/// end without aaxo(), a negative value goes before the existing entry and any other value
	/// after it. With aaxo(), non-negative values go before and negative ones after. Given ends 10
	/// and 30, a new end of 20 is inserted at index 1, and a new end of 40 reaches the last entry
	/// and is appended.
	/// </summary>
	private static void InsertByBarEnd(double value, object[] shape, ArrayList shapes, Axis2 valueAxis)
	{
		float end = (float)shape[2] + (float)shape[3];
		if (shapes.Count == 0)
		{
			shapes.Add(shape);
			return;
		}
		for (int i = 0; i < shapes.Count; i++)
		{
			object[] array = (object[])shapes[i];
			float otherEnd = (float)array[2] + (float)array[3];
			if (end < otherEnd)
			{
				shapes.Insert(i, shape);
				return;
			}
			if (end == otherEnd)
			{
				if (valueAxis.aaxo())
				{
					if (value >= 0.0)
					{
						shapes.Insert(i, shape);
						return;
					}
					shapes.Insert(i + 1, shape);
					return;
				}
				if (value < 0.0)
				{
					shapes.Insert(i, shape);
					return;
				}
				shapes.Insert(i + 1, shape);
				return;
			}
			if (i == shapes.Count - 1)
			{
				shapes.Add(shape);
				return;
			}
		}
	}

	/// <summary>
	/// Finds the label anchor for a clustered 3D shape. X comes from a corner at the bar's far end;
	/// Y is half a bar width plus half the projected depth above a reference corner. The diameter
	/// passed to GetCornerPoint is twice the distance from GetCenterX(), the same convention
	/// DrawBox uses.
	/// </summary>
	private static PointF GetBarLabelPoint(ChartContext ceDataPlot, float barY, float barWidth, float depth, float startX, float barLength)
	{
		float num = startX + barLength;
		float num2 = ceDataPlot.axnw().GetCenterX();
		float startWidth;
		int corner;
		PointF result;
		// When the end is at or left of the centre, corner 0 is used for a bar growing leftward
		// (start right of end) and corner 3 otherwise. Right of the centre, the corresponding
		// choices are 1 and 2.
		if (num <= num2)
		{
			startWidth = 2f * (num2 - num);
			if (startX > num)
			{
				corner = 0;
			}
			else
			{
				corner = 3;
			}
			result = ChartSeriesLayout.GetCornerPoint(ceDataPlot, barY, startWidth, depth, corner);
		}
		else
		{
			if (startX > num)
			{
				corner = 1;
			}
			else
			{
				corner = 2;
			}
			startWidth = 2f * (num - num2);
			result = ChartSeriesLayout.GetCornerPoint(ceDataPlot, barY, startWidth, depth, corner);
		}
		PointF pointF = ChartSeriesLayout.GetCornerPoint(ceDataPlot, barY, 1f, depth, 0);
		// The depth projects by the sine of adcw() degrees. Depth 20 at 30 degrees gives 10, so
		// with bar width 16 the anchor sits (16 + 10) / 2 = 13 above the reference Y.
		float num3 = depth * (float)Math.Sin(ceDataPlot.adcw() * Math.PI / 180.0);
		return new PointF(result.X, pointF.Y - (barWidth + num3) / 2f);
	}

	/// <summary>
	/// Anchors a stacked segment's label at the segment's midpoint. Corner 0 is used when the
	/// midpoint is at or left of GetCenterX() and corner 1 otherwise, half a bar width above barY.
	/// </summary>
	private static PointF GetStackedLabelPoint(ChartContext cPlot, float barY, float barWidth, float depth, float barStart, float barLength)
	{
		barStart += barLength / 2f;
		float num = cPlot.axnw().GetCenterX();
		float startWidth;
		if (barStart <= num)
		{
			startWidth = 2f * (num - barStart);
			return ChartSeriesLayout.GetCornerPoint(cPlot, barY - barWidth / 2f, startWidth, depth, 0);
		}
		startWidth = 2f * (barStart - num);
		return ChartSeriesLayout.GetCornerPoint(cPlot, barY - barWidth / 2f, startWidth, depth, 1);
	}

	/// <summary>
	/// Draws the queued 3D labels centred on their anchor points. Unlike DrawBarLabel, it uses the
	/// series-level bwye() label, measures against the primary category axis with GetBarWidth() as
	/// the width, has no outside check, and draws through DrawLabelInBounds with the unrounded
	/// rectangle.
	/// </summary>
	private static void DrawPointLabels(Canvas graph, ChartContext plot, ArrayList arylLas)
	{
		SeriesCollection3 allSeries = plot.axnq();
		for (int i = 0; i < arylLas.Count; i++)
		{
			object[] array = (object[])arylLas[i];
			int seriesIndex = (int)array[0];
			int dataIndex = (int)array[1];
			PointF pointF = (PointF)array[2];
			LabelBox label = allSeries.azfl(seriesIndex).bwye();
			SizeF sizeF = CellRenderer.MeasureLabel(graph, plot.axnk(), allSeries, seriesIndex, dataIndex, (int)plot.axnw().GetBarWidth());
			// For centring, an anchor of (100, 50) and text of 40 by 12 give a rectangle at (80,
			// 44).
			RectangleF rectangleF = new RectangleF(pointF.X - sizeF.Width / 2f, pointF.Y - sizeF.Height / 2f, sizeF.Width, sizeF.Height);
			label.ajcz().akvj = new Rectangle(ExportHelper.RoundToInt(rectangleF.X), ExportHelper.RoundToInt(rectangleF.Y), ExportHelper.CeilingToInt(rectangleF.Width), ExportHelper.CeilingToInt(rectangleF.Height));
			label.ajcz().akvv();
			CellRenderer.AttachCellRenderer(plot, seriesIndex, dataIndex);
			CellRenderer.DrawLabelInBounds(graph, plot.axnk(), allSeries, seriesIndex, dataIndex, rectangleF);
		}
	}

	/// <summary>
	/// Chooses a box or a cylinder from the series' kns() style and computes startScale and
	/// endScale, the sizes of the shape's start and end faces relative to the full bar. dwvk and
	/// dwvz draw untapered shapes, dwvj and dwvx taper by stack position, and dwvv and dwwb taper
	/// against extreme totals or a fill ratio. Any other style draws nothing.
	/// </summary>
	private static void DrawShape(Canvas graph, DataPoint2 dataLabelCollection, ChartContext plot, float barY, float barWidth, float depth, float startX, float barLength, double stackTotal)
	{
		ChartSeries3 series = dataLabelCollection.bxoy().GetBookModel();
		double endScale = 1.0;
		double startScale = 1.0;
		switch (series.kns())
		{
		case ArcStyle.dwvk:
			DrawBox(graph, dataLabelCollection, plot, barY, barWidth, depth, startX, barLength, (float)endScale, (float)startScale);
			break;
		case ArcStyle.dwvj:
			// When bwzh() or bwzk() holds, the taper follows the stack. With a positive total of
			// 100, stack end 60 and value 20, the end scale is (100 - 60) / 100 = 0.4 and the
			// start scale is (100 - 40) / 100 = 0.8. A zero total keeps both scales at 1.
			// Otherwise the end face shrinks to 0.
			if (series.bwzh() || series.bwzk())
			{
				double positiveTotal;
				double negativeTotal;
				ChartSeriesLayout.SumSeriesValues(series.bwzb(), dataLabelCollection.bxph(), out positiveTotal, out negativeTotal);
				if (dataLabelCollection.bnrv() > 0.0)
				{
					endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackTotal) / positiveTotal));
					startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackTotal - dataLabelCollection.bnrv())) / positiveTotal));
				}
				else
				{
					endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackTotal) / negativeTotal));
					startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackTotal - dataLabelCollection.bnrv())) / negativeTotal));
				}
			}
			else
			{
				endScale = 0.0;
			}
			DrawBox(graph, dataLabelCollection, plot, barY, barWidth, depth, startX, barLength, (float)endScale, (float)startScale);
			break;
		case ArcStyle.dwvv:
			// With bwzh() the scales are taken against the largest or smallest total from
			// FindExtremeTotals, and with bwzk() against the summed totals. In all other cases the
			// end face uses GetFillRatio while the start face stays full.
			if (series.bwzh())
			{
				double maxTotal;
				double minTotal;
				ChartSeriesLayout.FindExtremeTotals(series.bwzb(), dataLabelCollection.bxph(), out maxTotal, out minTotal);
				if (dataLabelCollection.bnrv() > 0.0)
				{
					endScale = ((maxTotal == 0.0) ? 1.0 : ((maxTotal - stackTotal) / maxTotal));
					startScale = ((maxTotal == 0.0) ? 1.0 : ((maxTotal - (stackTotal - dataLabelCollection.bnrv())) / maxTotal));
				}
				else
				{
					endScale = ((minTotal == 0.0) ? 1.0 : ((minTotal - stackTotal) / minTotal));
					startScale = ((minTotal == 0.0) ? 1.0 : ((minTotal - (stackTotal - dataLabelCollection.bnrv())) / minTotal));
				}
			}
			else if (series.bwzk())
			{
				double positiveTotal;
				double negativeTotal;
				ChartSeriesLayout.SumSeriesValues(series.bwzb(), dataLabelCollection.bxph(), out positiveTotal, out negativeTotal);
				if (dataLabelCollection.bnrv() > 0.0)
				{
					endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackTotal) / positiveTotal));
					startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackTotal - dataLabelCollection.bnrv())) / positiveTotal));
				}
				else
				{
					endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackTotal) / negativeTotal));
					startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackTotal - dataLabelCollection.bnrv())) / negativeTotal));
				}
			}
			else
			{
				endScale = (float)ChartSeriesLayout.GetFillRatio(dataLabelCollection);
				startScale = 1.0;
			}
			DrawBox(graph, dataLabelCollection, plot, barY, barWidth, depth, startX, barLength, (float)endScale, (float)startScale);
			break;
		case ArcStyle.dwvz:
			DrawCylinder(graph, dataLabelCollection, plot, barY, barWidth, depth, startX, barLength, (float)endScale, (float)startScale);
			break;
		case ArcStyle.dwvx:
			// Uses the same stack-based taper as the dwvj box, applied to a cylinder.
			if (series.bwzh() || series.bwzk())
			{
				double positiveTotal;
				double negativeTotal;
				ChartSeriesLayout.SumSeriesValues(series.bwzb(), dataLabelCollection.bxph(), out positiveTotal, out negativeTotal);
				if (dataLabelCollection.bnrv() > 0.0)
				{
					endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackTotal) / positiveTotal));
					startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackTotal - dataLabelCollection.bnrv())) / positiveTotal));
				}
				else
				{
					endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackTotal) / negativeTotal));
					startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackTotal - dataLabelCollection.bnrv())) / negativeTotal));
				}
			}
			else
			{
				endScale = 0.0;
			}
			DrawCylinder(graph, dataLabelCollection, plot, barY, barWidth, depth, startX, barLength, (float)endScale, (float)startScale);
			break;
		case ArcStyle.dwwb:
			// Uses the same three-way scale choice as the dwvv box, applied to a cylinder.
			if (series.bwzh())
			{
				double maxTotal;
				double minTotal;
				ChartSeriesLayout.FindExtremeTotals(series.bwzb(), dataLabelCollection.bxph(), out maxTotal, out minTotal);
				if (dataLabelCollection.bnrv() > 0.0)
				{
					endScale = ((maxTotal == 0.0) ? 1.0 : ((maxTotal - stackTotal) / maxTotal));
					startScale = ((maxTotal == 0.0) ? 1.0 : ((maxTotal - (stackTotal - dataLabelCollection.bnrv())) / maxTotal));
				}
				else
				{
					endScale = ((minTotal == 0.0) ? 1.0 : ((minTotal - stackTotal) / minTotal));
					startScale = ((minTotal == 0.0) ? 1.0 : ((minTotal - (stackTotal - dataLabelCollection.bnrv())) / minTotal));
				}
			}
			else if (series.bwzk())
			{
				double positiveTotal;
				double negativeTotal;
				ChartSeriesLayout.SumSeriesValues(series.bwzb(), dataLabelCollection.bxph(), out positiveTotal, out negativeTotal);
				if (dataLabelCollection.bnrv() > 0.0)
				{
					endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackTotal) / positiveTotal));
					startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackTotal - dataLabelCollection.bnrv())) / positiveTotal));
				}
				else
				{
					endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackTotal) / negativeTotal));
					startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackTotal - dataLabelCollection.bnrv())) / negativeTotal));
				}
			}
			else
			{
				endScale = (float)ChartSeriesLayout.GetFillRatio(dataLabelCollection);
				startScale = 1.0;
			}
			DrawCylinder(graph, dataLabelCollection, plot, barY, barWidth, depth, startX, barLength, (float)endScale, (float)startScale);
			break;
		}
	}

	/// <summary>
	/// Builds an 8-corner prism between startX and startX + barLength and paints its visible faces.
	/// Corners 0 and 3 belong to the start face and corners 1 and 2 to the end face. Each corner
	/// has a partner four places higher in the array, raised by the scaled bar width.
	/// </summary>
	private static void DrawBox(Canvas graph, DataPoint2 dataLabelCollection, ChartContext plot, float barY, float barWidth, float depth, float startX, float barLength, float endScale, float startScale)
	{
		ColorFillFormat fill = dataLabelCollection.bxpa();
		PointF[] corners = new PointF[8];
		ExportHelper.ClearPoints(corners);
		float centerX = plot.axnw().GetCenterX();
		float position = startX;
		int offset = 3;
		float scaledDepth = depth * startScale;
		float scaledWidth = barWidth * startScale;
		// Shifting the centre by barWidth * (1 - scale) / 2 keeps a scaled face centred on the
		// full face. Bar width 20 and scale 0.5 move the face 5 pixels and make it 10 tall,
		// spanning the middle of the full 20.
		float center = barY - barWidth * (1f - startScale) / 2f;
		// The first pass builds the start face at startX with startScale, and the second builds
		// the end face at startX + barLength with endScale. offset changes from 3 to 1, so the far
		// corner goes to index 3 and then to index 2.
		for (int k = 0; k < 2; k++)
		{
			float diameter;
			// The corner codes depend on which side of GetCenterX() the face lies on. The diameter
			// is twice the face's distance from the centre.
			if (position <= centerX)
			{
				diameter = 2f * (centerX - position);
				corners[k] = ChartSeriesLayout.GetCornerPoint(plot, center, diameter, scaledDepth, 0);
				corners[k + 4].X = corners[k].X;
				corners[k + 4].Y = corners[k].Y - scaledWidth;
				corners[k + offset] = ChartSeriesLayout.GetCornerPoint(plot, center, diameter, scaledDepth, 3);
				corners[k + offset + 4].X = corners[k + offset].X;
				corners[k + offset + 4].Y = corners[k + offset].Y - scaledWidth;
			}
			else
			{
				diameter = 2f * (position - centerX);
				corners[k] = ChartSeriesLayout.GetCornerPoint(plot, center, diameter, scaledDepth, 1);
				corners[k + 4].X = corners[k].X;
				corners[k + 4].Y = corners[k].Y - scaledWidth;
				corners[k + offset] = ChartSeriesLayout.GetCornerPoint(plot, center, diameter, scaledDepth, 2);
				corners[k + offset + 4].X = corners[k + offset].X;
				corners[k + offset + 4].Y = corners[k + offset].Y - scaledWidth;
			}
			offset = 1;
			position += barLength;
			center = barY - barWidth * (1f - endScale) / 2f;
			scaledDepth = depth * endScale;
			scaledWidth = barWidth * endScale;
		}
		// Corners 0 to 3 are recorded in bxos and the raised corners 4 to 7 in bxot.
		dataLabelCollection.bxos.Add(new PointF(corners[0].X, corners[0].Y));
		dataLabelCollection.bxos.Add(new PointF(corners[1].X, corners[1].Y));
		dataLabelCollection.bxos.Add(new PointF(corners[2].X, corners[2].Y));
		dataLabelCollection.bxos.Add(new PointF(corners[3].X, corners[3].Y));
		dataLabelCollection.bxot.Add(new PointF(corners[4].X, corners[4].Y));
		dataLabelCollection.bxot.Add(new PointF(corners[5].X, corners[5].Y));
		dataLabelCollection.bxot.Add(new PointF(corners[6].X, corners[6].Y));
		dataLabelCollection.bxot.Add(new PointF(corners[7].X, corners[7].Y));
		using (OutlinePen pen = ShapeDrawing2.aibm(dataLabelCollection.bxpb()))
		{
			// A non-zero length paints the face from corners 0, 1, 5, 4 at full shade and the
			// raised face 4, 5, 6, 7 at shade 0.6666667, each outlined with the point's line
			// format.
			if (barLength != 0f)
			{
				GraphicsPath frontPath = new GraphicsPath();
				frontPath.AddPolygon(new PointF[4] { corners[0], corners[1], corners[5], corners[4] });
				using (Brush brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
				{
					graph.lpn(brush, frontPath);
				}
				GraphicsPath topPath = new GraphicsPath();
				topPath.AddPolygon(new PointF[4] { corners[4], corners[5], corners[6], corners[7] });
				using (Brush brush2 = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(topPath), 0.6666667f))
				{
					graph.lpn(brush2, topPath);
				}
				graph.lpn(pen, frontPath);
				graph.lpn(pen, topPath);
				frontPath.Dispose();
				topPath.Dispose();
			}
			// Only one end cap is drawn. A positive length shows the end face 1, 2, 6, 5 at shade
			// 0.5, a negative length shows the start face 0, 3, 7, 4 at shade 0, and a zero length
			// shows the start face at shade 0.5.
			if (barLength > 0f)
			{
				GraphicsPath sidePath = new GraphicsPath();
				sidePath.AddPolygon(new PointF[4] { corners[1], corners[2], corners[6], corners[5] });
				using (Brush brush3 = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
				{
					graph.lpn(brush3, sidePath);
				}
				graph.lpn(pen, sidePath);
				sidePath.Dispose();
			}
			else if (barLength < 0f)
			{
				GraphicsPath sidePath2 = new GraphicsPath();
				sidePath2.AddPolygon(new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
				using (Brush brush4 = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath2), 0f))
				{
					graph.lpn(brush4, sidePath2);
				}
				graph.lpn(pen, sidePath2);
				sidePath2.Dispose();
			}
			else
			{
				GraphicsPath sidePath3 = new GraphicsPath();
				sidePath3.AddPolygon(new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
				using (Brush brush5 = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath3), 0.5f))
				{
					graph.lpn(brush5, sidePath3);
				}
				graph.lpn(pen, sidePath3);
				sidePath3.Dispose();
			}
		}
	}

	/// <summary>
	/// Draws a 3D cylinder, or a truncated cone when the scales differ, from startX to startX +
	/// barLength. Two ellipses are sampled at whole degrees 0 to 360: hashtable holds the start and
	/// hashtable2 the end. The visible side is then painted in bands, followed by an end cap and
	/// the silhouette lines.
	/// </summary>
	private static void DrawCylinder(Canvas graph, DataPoint2 dataLabelCollection, ChartContext plot, float barY, float barWidth, float depth, float startX, float barLength, float endScale, float startScale)
	{
		ColorFillFormat fill = dataLabelCollection.bxpa();
		float start = startX;
		float centerX = plot.axnw().GetCenterX();
		Hashtable hashtable = new Hashtable();
		Hashtable hashtable2 = new Hashtable();
		float center = barY - barWidth / 2f;
		// Each degree d from 0 to 90 yields four symmetric keys (d, 180 - d, 180 + d, 360 - d), so
		// the loop fills all 361 keys. At each key the width is depth * scale * cos d and the
		// offset from the bar's centre is half of barWidth * scale * sin d. At d = 0 the points
		// lie on the centre line at full depth.
		for (int degree = 0; degree <= 90; degree++)
		{
			double radians = degree * Math.PI / 180.0;
			float width = (float)(depth * startScale * Math.Cos(radians));
			float upper = (float)(center - barWidth * startScale / 2f * Math.Sin(radians));
			float lower = (float)(center + barWidth * startScale / 2f * Math.Sin(radians));
			float diameter;
			if (start <= centerX)
			{
				diameter = 2f * (centerX - start);
				// ContainsKey keeps the first point written for a key. Degree 180 is produced
				// twice at d = 0, and degrees 90 and 270 twice at d = 90.
				if (!hashtable.ContainsKey(180 - degree))
				{
					hashtable.Add(180 - degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 0));
				}
				if (!hashtable.ContainsKey(180 + degree))
				{
					hashtable.Add(180 + degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 0));
				}
				if (!hashtable.ContainsKey(degree))
				{
					hashtable.Add(degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 3));
				}
				if (!hashtable.ContainsKey(360 - degree))
				{
					hashtable.Add(360 - degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 3));
				}
			}
			else
			{
				diameter = 2f * (start - centerX);
				if (!hashtable.ContainsKey(180 - degree))
				{
					hashtable.Add(180 - degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 1));
				}
				if (!hashtable.ContainsKey(180 + degree))
				{
					hashtable.Add(180 + degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 1));
				}
				if (!hashtable.ContainsKey(degree))
				{
					hashtable.Add(degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 2));
				}
				if (!hashtable.ContainsKey(360 - degree))
				{
					hashtable.Add(360 - degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 2));
				}
			}
			// The end ellipse uses the same sampling at startX + barLength with endScale, so a
			// zero length makes both ellipses share a position.
			float end = start + barLength;
			width = (float)(depth * endScale * Math.Cos(radians));
			upper = (float)(center - barWidth * endScale / 2f * Math.Sin(radians));
			lower = (float)(center + barWidth * endScale / 2f * Math.Sin(radians));
			if (end <= centerX)
			{
				diameter = 2f * (centerX - end);
				if (!hashtable2.ContainsKey(180 - degree))
				{
					hashtable2.Add(180 - degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 0));
				}
				if (!hashtable2.ContainsKey(180 + degree))
				{
					hashtable2.Add(180 + degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 0));
				}
				if (!hashtable2.ContainsKey(degree))
				{
					hashtable2.Add(degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 3));
				}
				if (!hashtable2.ContainsKey(360 - degree))
				{
					hashtable2.Add(360 - degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 3));
				}
			}
			else
			{
				diameter = 2f * (end - centerX);
				if (!hashtable2.ContainsKey(180 - degree))
				{
					hashtable2.Add(180 - degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 1));
				}
				if (!hashtable2.ContainsKey(180 + degree))
				{
					hashtable2.Add(180 + degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 1));
				}
				if (!hashtable2.ContainsKey(degree))
				{
					hashtable2.Add(degree, ChartSeriesLayout.GetCornerPoint(plot, upper, diameter, width, 2));
				}
				if (!hashtable2.ContainsKey(360 - degree))
				{
					hashtable2.Add(360 - degree, ChartSeriesLayout.GetCornerPoint(plot, lower, diameter, width, 2));
				}
			}
		}
		// Keys 0 to 359 are copied in order, the start ellipse into bxot and the end ellipse into
		// bxos; key 360 is not copied.
		for (int j = 0; j < 360; j++)
		{
			dataLabelCollection.bxot.Add(hashtable[j]);
			dataLabelCollection.bxos.Add(hashtable2[j]);
		}
		PointF startMax;
		PointF startMin;
		int startMaxKey;
		int startMinKey;
		// The extreme points are the largest and smallest Y of each ellipse. They become the ends
		// of the silhouette lines and the outer edges of the first and last side bands.
		FindExtremePoints(hashtable, out startMax, out startMin, out startMaxKey, out startMinKey);
		PointF endMax;
		PointF endMin;
		int endMaxKey;
		int endMinKey;
		FindExtremePoints(hashtable2, out endMax, out endMin, out endMaxKey, out endMinKey);
		// The side is painted from 90 - rotation to 270 - rotation degrees in 7.5-degree bands,
		// where rotation is adcw(). Three bands are double width: at 30 past 90 when rotation is
		// at most 30, at 75 past, and at 120 past when rotation exceeds 30. When rotation is not a
		// multiple of 7.5, the first band is shortened to rotation % 7.5, so rotation 20 gives
		// bands starting at 70, 75 and 82.5.
		if (barLength != 0f)
		{
			int startAngle = 90;
			int endAngle = 270;
			float shade = 0.5f;
			int rotation = plot.adcw();
			float step = 7.5f;
			float angle = startAngle - rotation;
			while (angle <= endAngle - rotation)
			{
				int key = (int)(angle % 360f);
				PointF pointF = (PointF)hashtable[key];
				PointF pointF2 = (PointF)hashtable2[key];
				// The first band starts at the ellipses' smallest-Y points, and the last band ends
				// at their largest-Y points, instead of at sampled keys.
				if (angle == startAngle - rotation)
				{
					pointF = startMin;
					pointF2 = endMin;
				}
				float segment = step;
				if ((angle - startAngle == 30f && rotation <= 30) || angle - startAngle == 75f || (angle - startAngle == 120f && rotation > 30))
				{
					segment = 2f * step;
				}
				if (angle == startAngle - rotation && rotation % step != 0f)
				{
					segment = rotation % step;
				}
				int nextKey = ((angle + segment > endAngle - rotation) ? ((endAngle - rotation) % 360) : ((int)((angle + segment) % 360f)));
				PointF pointF3 = (PointF)hashtable[nextKey];
				PointF pointF4 = (PointF)hashtable2[nextKey];
				if (angle + segment >= endAngle - rotation)
				{
					pointF3 = startMax;
					pointF4 = endMax;
				}
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(pointF, pointF3);
				graphicsPath.AddLine(pointF3, pointF4);
				graphicsPath.AddLine(pointF4, pointF2);
				graphicsPath.AddLine(pointF2, pointF);
				// Shade rises by 0.5 per 180 degrees to a peak of exactly 1 and then falls. The
				// peak is at 30 degrees past 90 for rotation 0 to 30 (0.9166667 + 0.0833333), and
				// at 120 past otherwise (0.6666666 + 0.3333333). A shade of exactly 1 is lowered
				// to about 0.989.
				if (rotation >= 0 && rotation <= 30)
				{
					if (angle - startAngle <= 30f)
					{
						shade = 0.9166667f + 0.5f * ((angle - startAngle) / 180f);
					}
					else
					{
						shade = 1.0833334f - 0.5f * ((angle - startAngle) / 180f);
					}
				}
				else if (angle - startAngle <= 120f)
				{
					shade = 0.6666666f + 0.5f * ((angle - startAngle) / 180f);
				}
				else
				{
					shade = 1.3333334f - 0.5f * ((angle - startAngle) / 180f);
				}
				if (shade == 1f)
				{
					shade -= 0.011111111f;
				}
				// Each band strokes its four edges with a pen made from its own brush before
				// filling, and the pen, brush and path are disposed per band.
				Brush brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(graphicsPath), shade);
				OutlinePen edgePen = new OutlinePen(brush);
				graph.lpn(edgePen, pointF, pointF2);
				graph.lpn(edgePen, pointF3, pointF4);
				graph.lpn(edgePen, pointF4, pointF2);
				graph.lpn(edgePen, pointF, pointF3);
				edgePen.Dispose();
				graph.lpn(brush, graphicsPath);
				if (brush != null)
				{
					brush.Dispose();
				}
				graphicsPath.Dispose();
				// Adding segment - step and then step advances the angle by exactly the band just
				// drawn.
				angle += segment - step;
				angle += step;
			}
		}
		using (OutlinePen pen = ShapeDrawing2.aibm(dataLabelCollection.bxpb()))
		{
			// Both tables hold 361 points, keys 0 to 360, so the arrays for the closing curves are
			// filled in degree order.
			PointF[] array3 = new PointF[hashtable.Count];
			PointF[] array4 = new PointF[hashtable2.Count];
			ExportHelper.ClearPoints(array3);
			ExportHelper.ClearPoints(array4);
			for (int m = 0; m <= 360; m++)
			{
				array3[m] = (PointF)hashtable[m];
				array4[m] = (PointF)hashtable2[m];
			}
			GraphicsPath graphicsPath2 = new GraphicsPath();
			graphicsPath2.AddCurve(array3);
			GraphicsPath graphicsPath3 = new GraphicsPath();
			graphicsPath3.AddCurve(array4);
			// When addg() is non-zero, a full end cap is drawn. A positive length fills the end
			// ellipse at shade 0.7; a negative length fills the start ellipse at shade 0, with its
			// brush sized to the end ellipse's bounds; a zero length fills the start ellipse at
			// 0.7. For non-zero lengths, DrawCurveRange then traces the opposite ellipse between
			// its extreme keys. When addg() is 0, each ellipse is reduced to a line between its
			// extremes.
			if (plot.addg() != 0)
			{
				if (barLength > 0f)
				{
					using (Brush brush2 = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(graphicsPath3), 0.7f))
					{
						graph.lpn(brush2, graphicsPath3);
					}
					graph.lpn(pen, graphicsPath3);
					ChartSeriesLayout.DrawCurveRange(graph, startMaxKey, startMinKey, hashtable, pen);
				}
				else if (barLength < 0f)
				{
					using (Brush brush3 = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(graphicsPath3), 0f))
					{
						graph.lpn(brush3, graphicsPath2);
					}
					graph.lpn(pen, graphicsPath2);
					ChartSeriesLayout.DrawCurveRange(graph, endMaxKey, endMinKey, hashtable2, pen);
				}
				else
				{
					using (Brush brush4 = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(graphicsPath3), 0.7f))
					{
						graph.lpn(brush4, graphicsPath2);
					}
					graph.lpn(pen, graphicsPath2);
				}
			}
			else
			{
				graph.lpo(pen, startMin.X, startMin.Y, startMax.X, startMax.Y);
				graph.lpo(pen, endMin.X, endMin.Y, endMax.X, endMax.Y);
			}
			// For a non-zero length, the two silhouette lines join the matching extremes of the
			// start and end ellipses.
			if (barLength != 0f)
			{
				graph.lpo(pen, startMin.X, startMin.Y, endMin.X, endMin.Y);
				graph.lpo(pen, startMax.X, startMax.Y, endMax.X, endMax.Y);
			}
			graphicsPath2.Dispose();
			graphicsPath3.Dispose();
		}
	}

	/// <summary>
	/// Scans every table entry for the points with the largest and smallest Y, along with their
	/// keys. On a tie the entry met first is kept, and Hashtable enumeration order is not defined,
	/// so which key wins a tie is not fixed. An empty table returns PointF.Empty for both points
	/// and 0 for both keys.
	/// </summary>
	private static void FindExtremePoints(Hashtable ht, out PointF maxTemp, out PointF minTemp, out int maxKey, out int minKey)
	{
		maxTemp = PointF.Empty;
		minTemp = PointF.Empty;
		maxKey = 0;
		minKey = 0;
		IDictionaryEnumerator enumerator = ht.GetEnumerator();
		while (enumerator.MoveNext())
		{
			PointF pointF = (PointF)enumerator.Value;
			if (maxTemp == PointF.Empty || pointF.Y > maxTemp.Y)
			{
				maxTemp = pointF;
				maxKey = (int)enumerator.Key;
			}
			if (minTemp == PointF.Empty || pointF.Y < minTemp.Y)
			{
				minTemp = pointF;
				minKey = (int)enumerator.Key;
			}
		}
	}
}
