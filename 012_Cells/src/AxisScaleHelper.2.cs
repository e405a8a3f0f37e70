/*
 * Draws the plot section of a chart onto the canvas taken from the chart context, and prepares
 * series kinds and axis flags for that drawing. LayoutSection splits the series into primary and
 * secondary axis groups and computes crossing positions for each group's axes. It then draws, in
 * order, grids, series items gathered per chart kind, borders, trendlines, axes, trendline labels,
 * axis titles, the chart-level block behind addc and the legend. Because later steps paint over
 * earlier ones, the order of these calls sets what appears on top. The private helpers read and
 * change the same ChartContext: they normalize series kinds, hide or re-flag axes according to the
 * series kinds, and test where the legend sits.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal sealed partial class AxisScaleHelper
{
	internal static void LayoutSection(ChartContext chart)
	{
		// The ahaw step runs only while axmq is false, and it runs before trendlines are computed
		// and before anything is drawn.
		if (!chart.axmq)
		{
			ahaw(chart);
		}
		// Trendlines are computed before the early return below, so this step still runs for a
		// chart that has no points to draw.
		TrendlineRenderer.ComputeTrendlines(chart);
		Canvas canvas = chart.rnj();

		SeriesCollection3 allSeries = chart.axnq();
		// Returns before any drawing when there are no series, or when the longest point list has
		// zero points; in that case no grid, axis, title or legend is drawn.
		if (chart.axnq().Count == 0 || GetMaxPointCount(chart.axnq().azfs()) == 0)
		{
			return;
		}

		// split the series between the primary and the secondary axes
		SeriesCollection3 primarySeries = new SeriesCollection3(chart);
		SeriesCollection3 secondarySeries = new SeriesCollection3(chart);
		// A series goes to the primary list only when bwyy is exactly Primary; every other group
		// value sends it to the secondary list.
		foreach (ChartSeries3 series in allSeries)
		{
			if (series.bwyy() == AxisGroup.Primary)
			{
				primarySeries.azfl(series);
				continue;
			}
			secondarySeries.azfl(series);
		}

		ChartSeries3 primaryFirst = primarySeries.azfl(0);
		// When the secondary list is empty, this placeholder stays in use, so the secondary kind
		// checks and axis branches below see a plain Column series.
		ChartSeries3 secondaryFirst = new ChartSeries3(chart, null, ChartType2.Column); // default series for the secondary axes
		if (secondarySeries.Count > 0)
		{
			secondaryFirst = (ChartSeries3)secondarySeries[0];
		}
		bool primaryIsSpecial = IsSpecialKind(primaryFirst.bwyz());
		bool secondaryIsSpecial = IsSpecialKind(secondaryFirst.bwyz());
		// Each group's point count is the longest point list within that group. It is used for
		// radial grids, for item layout and for axis labels.
		int primaryPointCount = GetMaxPointCount(primarySeries.azfs());
		int secondaryPointCount = GetMaxPointCount(secondarySeries.azfs());

		// skipSeries is read before the plot area is processed. When it is true, the
		// item-collection loop below is skipped entirely, while borders, trendlines, axes and the
		// legend are still drawn.
		bool skipSeries = chart.axnr().becc();
		// Pie and exploded pie charts process the plot area through akvv instead of the aasc
		// renderer call.
		if (primaryFirst.knr() == ChartType2.Pie || primaryFirst.knr() == ChartType2.PieExploded)
		{
			chart.axnr().akvv();
		}
		else
		{
			ChartRenderer.aasc(canvas, chart.axnr());
		}

		// Rectangle is a value type, so plotRect is a copy taken after the plot area has been
		// processed above. The label-box sizing and title code below read bebl again instead of
		// using this copy.
		Rectangle plotRect = chart.axnr().bebl;
		// Category-axis crossing positions are computed along both X and Y for each group, because
		// bar-type series use the X value and the other series kinds use the Y value.
		float primaryCategoryX = ComputeIntValue(chart.axns(), plotRect.X, plotRect.Width, primaryIsSpecial);
		double primaryCategoryMin = chart.axns().aaxi();
		float secondaryCategoryX = ComputeIntValue(chart.axnt(), plotRect.X, plotRect.Width, secondaryIsSpecial);
		double secondaryCategoryMin = chart.axnt().aaxi();
		float primaryCategoryY = ComputeIntValue(chart.axns(), plotRect.Y, plotRect.Height, primaryIsSpecial);
		float secondaryCategoryY = ComputeIntValue(chart.axnt(), plotRect.Y, plotRect.Height, secondaryIsSpecial);
		float primaryValueY = ComputeIntValueInRange(chart.axnk(), plotRect.Y, plotRect.Height, primaryIsSpecial, primarySeries);
		float secondaryValueY = ComputeIntValueInRange(chart.axnl(), plotRect.Y, plotRect.Height, secondaryIsSpecial, secondarySeries);

		float primaryValueX;
		float secondaryValueX;
		// For bubble and scatter charts, the X position of the value axis comes from
		// ComputeIntValue with the special flag inverted, not from the range-based variant.
		if (primaryFirst.bwyz() == ChartType2.Bubble || primaryFirst.bwyz() == ChartType2.Scatter)
		{
			primaryValueX = ComputeIntValue(chart.axnk(), plotRect.X, plotRect.Width, !primaryIsSpecial);
		}
		else
		{
			primaryValueX = ComputeIntValueInRange(chart.axnk(), plotRect.X, plotRect.Width, primaryIsSpecial, primarySeries);
		}
		if (secondaryFirst.bwyz() == ChartType2.Bubble || secondaryFirst.bwyz() == ChartType2.Scatter)
		{
			secondaryValueX = ComputeIntValue(chart.axnl(), plotRect.X, plotRect.Width, !secondaryIsSpecial);
		}
		else
		{
			secondaryValueX = ComputeIntValueInRange(chart.axnl(), plotRect.X, plotRect.Width, secondaryIsSpecial, secondarySeries);
		}

		// A series for which bwzo holds gets one radial grid drawn from its category axis and the
		// group's point count; other series get grid lines for both the value axis and the
		// category axis of the group.
		if (primaryFirst.bwzo())
		{
			AxisPainter.DrawRadialGrid(canvas, chart.axns(), plotRect, primaryPointCount);
		}
		else
		{
			AxisPainter.DrawGridLines(canvas, chart.axnk(), plotRect, primaryIsSpecial, primaryFirst);
			AxisPainter.DrawGridLines(canvas, chart.axns(), plotRect, primaryIsSpecial, primaryFirst);
		}
		if (secondaryFirst.bwzo())
		{
			AxisPainter.DrawRadialGrid(canvas, chart.axnt(), plotRect, secondaryPointCount);
		}
		else
		{
			AxisPainter.DrawGridLines(canvas, chart.axnl(), plotRect, secondaryIsSpecial, secondaryFirst);
			AxisPainter.DrawGridLines(canvas, chart.axnt(), plotRect, secondaryIsSpecial, secondaryFirst);
		}

		// give every label box the size of the plot area
		for (int seriesIndex = 0; seriesIndex < allSeries.Count; seriesIndex++)
		{
			LabelBox seriesBox = allSeries.azfl(seriesIndex).bwye();
			seriesBox.ajcz().bebp(chart.axnr().bebl.Width);
			seriesBox.ajcz().bebq(chart.axnr().bebl.Height);
			for (int pointIndex = 0; pointIndex < allSeries[seriesIndex].knm().Count; pointIndex++)
			{
				LabelBox pointBox = allSeries.azfl(seriesIndex).bwyn().afqb(pointIndex).bxpd();
				pointBox.ajcz().bebp(chart.axnr().bebl.Width);
				pointBox.ajcz().bebq(chart.axnr().bebl.Height);
			}
			for (int itemIndex = 0; itemIndex < allSeries.azfl(seriesIndex).bwyo().Count; itemIndex++)
			{
				CollectionItem item = allSeries.azfl(seriesIndex).bwyo().abkm(itemIndex);
				item.alws().ajcz().bebp(chart.axnr().bebl.Width);
				item.alws().ajcz().bebq(chart.axnr().bebl.Height);
			}
		}

		// These values are overwritten for each series from the values of its axis group, so no
		// value carries over from one series to the next.
		int pointCount = 0;
		float categoryX = 0f;
		float categoryY = 0f;
		double categoryMin = 0d;
		IList seriesList = allSeries.azfu();
		ArrayList columnItems = new ArrayList();
		ArrayList lineItems = new ArrayList();
		ArrayList barItems = new ArrayList();
		ArrayList radialItems = new ArrayList();
		bool pieDrawn = false;
		bool doughnutDrawn = false;
		// Each array holds the plain and marker variants of one line kind, or the 2D and 3D
		// variants of bubble, so bwyb can match either variant in a single test.
		ChartType2[] lineTypes = new ChartType2[] { ChartType2.Line, ChartType2.LineWithDataMarkers };
		ChartType2[] stackedLineTypes = new ChartType2[] { ChartType2.LineStacked, ChartType2.LineStackedWithDataMarkers };
		ChartType2[] percentLineTypes = new ChartType2[] { ChartType2.Line100PercentStacked, ChartType2.Line100PercentStackedWithDataMarkers };
		ChartType2[] bubbleTypes = new ChartType2[] { ChartType2.Bubble, ChartType2.Bubble3D };

		// Only the first branch that matches is taken for each series. Column, line, bar and area
		// items are collected into lists and drawn later, while pie and doughnut series are drawn
		// at once.
		for (int index = 0; index < seriesList.Count && !skipSeries; index++)
		{
			ChartSeries3 series = (ChartSeries3)seriesList[index];
			if (series.bwyy() == AxisGroup.Primary)
			{
				pointCount = primaryPointCount;
				categoryX = primaryCategoryX;
				categoryMin = primaryCategoryMin;
				categoryY = primaryCategoryY;
			}
			else
			{
				pointCount = secondaryPointCount;
				categoryX = secondaryCategoryX;
				categoryMin = secondaryCategoryMin;
				categoryY = secondaryCategoryY;
			}
			// When axmm is set, the category position is chosen by whether axns is the same object
			// as axmn, which overrides the choice by group; pointCount still comes from the
			// series' own group.
			if (chart.axmm)
			{
				if (ReferenceEquals(chart.axns(), chart.axmn))
				{
					categoryX = primaryCategoryX;
					categoryMin = primaryCategoryMin;
					categoryY = primaryCategoryY;
				}
				else
				{
					categoryX = secondaryCategoryX;
					categoryMin = secondaryCategoryMin;
					categoryY = secondaryCategoryY;
				}
			}

			if (series.bwyc(ChartType2.Column))
			{
				columnItems.AddRange(ChartSeriesLayout.CollectBarLabels(canvas, series, plotRect, categoryY, categoryMin, pointCount));
			}
			else if (series.bwyc(ChartType2.ColumnStacked))
			{
				columnItems.AddRange(ChartSeriesLayout.LayoutColumns(canvas, series, plotRect, pointCount));
			}
			else if (series.bwyc(ChartType2.Column100PercentStacked))
			{
				columnItems.AddRange(ChartSeriesLayout.LayoutColumns2(canvas, series, plotRect, pointCount));
			}
			else if (series.bwyb(lineTypes))
			{
				lineItems.AddRange(ChartSeriesLayout.BuildColumnSeries(canvas, series, plotRect, categoryY, categoryMin, pointCount));
			}
			else if (series.bwyb(stackedLineTypes))
			{
				lineItems.AddRange(ChartSeriesLayout.LayoutLines(canvas, series, plotRect, categoryY, pointCount));
			}
			else if (series.bwyb(percentLineTypes))
			{
				lineItems.AddRange(ChartSeriesLayout.LayoutColumns(canvas, series, plotRect, categoryY, pointCount));
			}
			else if (series.bwyc(ChartType2.Bar))
			{
				barItems.AddRange(SeriesLayout.CollectBarRects(canvas, chart, series, plotRect, categoryX, categoryMin, pointCount));
			}
			else if (series.bwyc(ChartType2.BarStacked))
			{
				barItems.AddRange(SeriesLayout.CollectStackedBars(canvas, chart, series, plotRect, pointCount));
			}
			else if (series.bwyc(ChartType2.Bar100PercentStacked))
			{
				barItems.AddRange(SeriesLayout.CollectPercentBars(canvas, chart, series, plotRect, pointCount));
			}
			else if (series.bwza(ChartType2.Scatter))
			{
				lineItems.AddRange(ChartLayout4.nbj(canvas, series, plotRect, categoryY, categoryMin, pointCount));
			}
			else if (series.bwyc(ChartType2.Area))
			{
				lineItems.AddRange(SeriesRenderer.BuildLinePoints(canvas, chart, series, plotRect, categoryY, categoryMin, pointCount));
			}
			else if (series.bwyc(ChartType2.AreaStacked))
			{
				lineItems.AddRange(SeriesRenderer.BuildStackedLinePoints(canvas, chart, series, plotRect, categoryY, pointCount));
			}
			else if (series.bwyc(ChartType2.Area100PercentStacked))
			{
				lineItems.AddRange(SeriesRenderer.BuildPercentLinePoints(canvas, chart, series, plotRect, categoryY, pointCount));
			}
			else if (series.bwza(ChartType2.Pie) && !pieDrawn)
			{
				PieLabelLayout.DrawSeries(canvas, plotRect, series);
				pieDrawn = true;
			}
			else if (series.bwza(ChartType2.Doughnut) && !doughnutDrawn)
			{
				PieLabelLayout.DrawSeries(canvas, plotRect, series);
				doughnutDrawn = true;
			}
			else if (series.bwzo())
			{
				radialItems.AddRange(RadialLabelLayout.LayoutLabels(canvas, series, plotRect, pointCount));
			}
			else if (series.bwyb(bubbleTypes))
			{
				lineItems.AddRange(ChartRenderer2.BuildSeriesPoints(canvas, series, plotRect, categoryY, categoryMin, pointCount));
			}
		}

		// Borders for bwyf and bwyg are drawn for every series, even when skipSeries is true,
		// after the items are collected and before the trendlines.
		for (int index = 0; index < seriesList.Count; index++)
		{
			ChartSeries3 series = (ChartSeries3)seriesList[index];
			SectionBorders.banj(canvas, series.bwyf(), series.bwyz(), plotRect);
			SectionBorders.banj(canvas, series.bwyg(), series.bwyz(), plotRect);
		}

		// The group values are chosen again here, but the axmm override from the first loop is not
		// applied in this pass.
		for (int index = 0; index < seriesList.Count; index++)
		{
			ChartSeries3 series = (ChartSeries3)seriesList[index];
			if (series.bwyy() == AxisGroup.Primary)
			{
				pointCount = primaryPointCount;
				categoryX = primaryCategoryX;
				categoryMin = primaryCategoryMin;
				categoryY = primaryCategoryY;
			}
			else
			{
				pointCount = secondaryPointCount;
				categoryX = secondaryCategoryX;
				categoryMin = secondaryCategoryMin;
				categoryY = secondaryCategoryY;
			}
			if (series.bwyo().Count > 0)
			{
				// Trendlines of bar kinds are placed with the X category position, and trendlines
				// of all other kinds with the Y position; a series with no bwyo items is skipped.
				if (series.bwyz() == ChartType2.Bar || series.bwyz() == ChartType2.BarStacked || series.bwyz() == ChartType2.Bar100PercentStacked)
				{
					TrendlineRenderer.DrawTrendlines(canvas, series, plotRect, categoryX, categoryMin);
				}
				else
				{
					TrendlineRenderer.DrawSeriesTrendlines(canvas, series, plotRect, categoryY, categoryMin);
				}
			}
		}

		// The collected items are drawn only after the grids, borders and trendlines, so they
		// paint over those earlier layers.
		ChartSeriesLayout.DrawLabelGroups(canvas, chart, columnItems);
		ChartSeriesLayout.DrawDataLabels(canvas, chart, lineItems);
		SeriesLayout.DrawBarSegments(canvas, chart, plotRect, barItems);
		RadialLabelLayout.RenderStoredLabels(canvas, chart, radialItems);
		if (chart.axnv().aixt())
		{
			ElementRenderer.DrawCell(chart, chart.axnv());
		}

		// configure the graphics for drawing the axes
		GraphicsState savedState = null;
		bool restoreState = false;
		// The text hint is switched to AntiAlias only when bcgw holds and the current hint
		// differs. restoreState records whether a switch happened, so the restore step below puts
		// back only what was changed here.
		if (chart.axnm().akvq().bcgw() && chart.rnj().lqi() != TextRenderingHint.AntiAlias)
		{
			savedState = chart.rnj().lpx(); // save old settings
			restoreState = true;
			chart.rnj().lpn(TextRenderingHint.AntiAlias, false);
		}
		// The primary value axis is drawn radially for radial series. Otherwise it is drawn only
		// when aaxp holds, and one of three drawers is used: special kinds, bwzq without aavg set,
		// or the default label drawing.
		if (primaryFirst.bwzo())
		{
			AxisPainter.DrawRadialAxis(canvas, primarySeries, chart.axnk(), plotRect);
		}
		else if (chart.axnk().aaxp())
		{
			if (primaryIsSpecial)
			{
				AxisPainter.DrawAxis(canvas, chart.axnk(), chart.axns().aaxo(), primaryCategoryX, plotRect, primaryPointCount);
			}
			else if (primaryFirst.bwzq() && !chart.axnk().aavg)
			{
				AxisPainter.DrawValueAxis(canvas, chart.axnk(), chart.axns().aaxo(), primaryCategoryY, plotRect, primaryFirst);
			}
			else
			{
				AxisPainter.DrawLabels(canvas, chart.axnk(), chart.axns().aaxo(), primaryCategoryY, plotRect, primaryPointCount, primaryIsSpecial);
			}
		}
		// This mirrors the primary value axis logic with the secondary axes, but the DrawValueAxis
		// branch here tests bwzq alone.
		if (secondaryFirst.bwzo())
		{
			AxisPainter.DrawRadialAxis(canvas, secondarySeries, chart.axnl(), plotRect);
		}
		else if (chart.axnl().aaxp())
		{
			if (secondaryIsSpecial)
			{
				AxisPainter.DrawAxis(canvas, chart.axnl(), chart.axnt().aaxo(), secondaryCategoryX, plotRect, secondaryPointCount);
			}
			else if (secondaryFirst.bwzq())
			{
				AxisPainter.DrawValueAxis(canvas, chart.axnl(), chart.axnt().aaxo(), secondaryCategoryY, plotRect, secondaryFirst);
			}
			else
			{
				AxisPainter.DrawLabels(canvas, chart.axnl(), chart.axnt().aaxo(), secondaryCategoryY, plotRect, secondaryPointCount, secondaryIsSpecial);
			}
		}

		// Each category axis is drawn with the crossing position taken from its group's value
		// axis: the Y position for special kinds and the X position for the lka path.
		if (chart.axns().aaxp())
		{
			if (primaryIsSpecial)
			{
				AxisPainter.DrawValueLabels(canvas, chart.axns(), chart.axnk().aaxo(), primaryValueY, plotRect, primaryFirst);
			}
			else if (primaryFirst.bwzo())
			{
				AxisPainter.DrawRadialAxis2(canvas, primarySeries, chart.axns(), plotRect);
			}
			else
			{
				AxisPainter.lka(canvas, chart.axns(), chart.axnk().aaxo(), primaryValueX, plotRect, primaryFirst);
			}
		}
		if (chart.axnt().aaxp())
		{
			if (secondaryIsSpecial)
			{
				AxisPainter.DrawValueLabels(canvas, chart.axnt(), chart.axnl().aaxo(), secondaryValueY, plotRect, secondaryFirst);
			}
			else if (secondaryFirst.bwzo())
			{
				AxisPainter.DrawRadialAxis2(canvas, secondarySeries, chart.axnt(), plotRect);
			}
			else
			{
				AxisPainter.lka(canvas, chart.axnt(), chart.axnl().aaxo(), secondaryValueX, plotRect, secondaryFirst);
			}
		}

		if (chart.axnm().akvq().bcgw())
		{
			if (restoreState)
			{
				chart.rnj().lpn(savedState); // set graphics settings to previous state
			}
		}

		// Trendline labels are drawn after the axes, so they paint over the axes.
		for (int index = 0; index < seriesList.Count; index++)
		{
			ChartSeries3 series = (ChartSeries3)seriesList[index];
			TrendlineRenderer.DrawTrendlineLabels(canvas, series);
		}

		// draw the axis titles
		if (chart.axnk().bnuq().aixt())
		{
			chart.axnk().bnuq().atkt().bebq(chart.axnr().bebl.Height);
			chart.axnk().bnuq().atkt().bebp(chart.axnr().bebl.Width);
			ElementRenderer.DrawCell(chart, chart.axnk().bnuq());
		}
		if (chart.axns().bnuq().aixt())
		{
			chart.axns().bnuq().atkt().bebq(chart.axnr().bebl.Height);
			chart.axns().bnuq().atkt().bebp(chart.axnr().bebl.Width);
			ElementRenderer.DrawCell(chart, chart.axns().bnuq());
		}
		if (chart.axnl().bnuq().aixt() && secondarySeries.Count > 0)
		{
			chart.axnl().bnuq().atkt().bebq(chart.axnr().bebl.Height);
			chart.axnl().bnuq().atkt().bebp(chart.axnr().bebl.Width);
			ElementRenderer.DrawCell(chart, chart.axnl().bnuq());
		}
		if (chart.axnt().bnuq().aixt() && secondarySeries.Count > 0)
		{
			chart.axnt().bnuq().atkt().bebq(chart.axnr().bebl.Height);
			chart.axnt().bnuq().atkt().bebp(chart.axnr().bebl.Width);
			ElementRenderer.DrawCell(chart, chart.axnt().bnuq());
		}

		if (chart.addc())
		{
			// configure the graphics for displaying of chart title
			savedState = null;
			restoreState = false;
			if (chart.axnm().akvq().bcgw() && chart.rnj().lqi() != TextRenderingHint.AntiAlias)
			{
				savedState = chart.rnj().lpx(); // save old settings
				restoreState = true;
				chart.rnj().lpn(TextRenderingHint.AntiAlias, false);
			}
			// draw the title of the chart
			if (HasNumericLabels(chart.axnk()) || IsDateFormatCode(chart.addw()))
			{
				chart.axnn().auez.X = chart.axnr().bebl.X;
				chart.axnn().auez.Width = chart.axnr().bebl.Width;
			}
			else
			{
				chart.axnn().auez.X = chart.axnr().bebl.X;
				chart.axnn().auez.Y = chart.axnr().bebl.Bottom;
				chart.axnn().auez.Width = chart.axnr().bebl.Width;
			}
			GridPainter.DrawGrid(canvas, chart.axnn(), chart.axnn().auez.X, chart.axnn().auez.Y, chart.axnn().auez.Width, primaryIsSpecial, secondaryIsSpecial);

			// restore the original setting of graphics
			if (chart.axnm().akvq().bcgw())
			{
				if (restoreState)
				{
					chart.rnj().lpn(savedState); // set graphics settings to previous state
				}
			}
		}

		bool legendFlag = chart.axnp().afbi;
		if (chart.addd())
		{
			// configure the graphics for displaying of the legend
			savedState = null;
			restoreState = false;
			// For the legend, anti-aliasing is switched on only when bcgw holds for both the
			// chart-level setting and the legend's own afbm setting.
			if (chart.axnm().akvq().bcgw() && chart.axnp().afbm().akvq().bcgw() && chart.rnj().lqi() != TextRenderingHint.AntiAlias)
			{
				savedState = chart.rnj().lpx(); // save old settings
				restoreState = true;
				chart.rnj().lpn(TextRenderingHint.AntiAlias, false);
			}

			// draw the legend of the chart
			if (secondarySeries.Count == 0 && ((primaryFirst.bwyz() == ChartType2.Pie || primaryFirst.bwyz() == ChartType2.Doughnut) || legendFlag))
			{
				ChartSeries3 legendSeries = primaryFirst;
				// For doughnut kinds, the legend follows the series with the most entries.
				// Starting from index 1, a series replaces the candidate when its knm count
				// exceeds the candidate's bwyn count, so with counts 3, 5 and 4 the series at
				// index 1 is chosen.
				if (primaryFirst.knr() == ChartType2.Doughnut || primaryFirst.knr() == ChartType2.DoughnutExploded)
				{
					for (int index = 1; index < chart.axnq().Count; index++)
					{
						if (chart.axnq()[index].knm() != null && legendSeries.bwyn() != null && chart.axnq()[index].knm().Count > legendSeries.bwyn().Count)
						{
							legendSeries = chart.axnq().azfl(index);
						}
					}
				}
				// && binds tighter than ||, so DrawItems is used either for a doughnut without knu
				// that has more than one primary series, or whenever the chart holds both pies and
				// doughnuts.
				if (primaryFirst.bwyz() == ChartType2.Doughnut && !primaryFirst.knu() && primarySeries.Count > 1 || HasBothKinds(chart))
				{
					BorderStyleFactory.DrawItems(canvas, chart.axnp(), primaryIsSpecial, secondaryIsSpecial, primaryFirst);
				}
				else
				{
					BorderStyleFactory.DrawTextRows(canvas, chart.axnp(), legendSeries);
				}
			}
			else
			{
				BorderStyleFactory.DrawItems(canvas, chart.axnp(), primaryIsSpecial, secondaryIsSpecial, primaryFirst);
			}

			// restore the original setting of graphics
			if (chart.axnm().akvq().bcgw() && chart.axnp().afbm().akvq().bcgw())
			{
				if (restoreState)
				{
					chart.rnj().lpn(savedState); // set graphics settings to previous state
				}
			}
		}
	}

	/// <summary>
	/// Hides a secondary axis when its placement repeats that of a primary axis. When flag1 equals
	/// flag2, axnl is compared with axnk, but only if neither category axis is logarithmic; when
	/// the flags differ, axnl is compared with axns. axnt is treated the same way with the two axes
	/// swapped.
	/// </summary>
	private static void ResetSectionFlags(ChartContext chart, bool flag1, bool flag2)
	{
		if (chart.axnl().aaxp())
		{
			LabelPlacement placement = chart.axnl().aawv();
			if (chart.axnk().aaxp() && flag1 == flag2 && chart.axnk().aawv() == placement && chart.axns().aaxj() != ScaleMode.Logarithmic && chart.axnt().aaxj() != ScaleMode.Logarithmic)
			{
				chart.axnl().aawz(false);
			}
			else if (chart.axns().aaxp() && flag1 != flag2 && chart.axns().aawv() == placement)
			{
				chart.axnl().aawz(false);
			}
		}

		if (chart.axnt().aaxp())
		{
			LabelPlacement placement = chart.axnt().aawv();
			if (chart.axns().aaxp() && flag1 == flag2 && chart.axns().aawv() == placement && chart.axnk().aaxj() != ScaleMode.Logarithmic && chart.axnl().aaxj() != ScaleMode.Logarithmic)
			{
				chart.axnt().aawz(false);
			}
			else if (chart.axnk().aaxp() && flag1 != flag2 && chart.axnk().aawv() == placement)
			{
				chart.axnt().aawz(false);
			}
		}
	}

	/// <summary>
	/// Returns true only when the legend is shown, bebw is false, the legend is aligned to the
	/// bottom and the chart is not a pie or doughnut kind. In addition, the legend box must
	/// straddle both the line afbu below the bottom edge of bounds and the horizontal centre of
	/// bounds.
	/// </summary>
	private static bool CanFloatBelow(ChartContext chart, Rectangle bounds)
	{
		LayoutContext2 legend = chart.axnp();
		if (chart.addw() == ChartType2.Pie || chart.addw() == ChartType2.PieBar || chart.addw() == ChartType2.PiePie)
		{
			return false;
		}
		if (chart.addw() == ChartType2.Doughnut || chart.addw() == ChartType2.DoughnutExploded || chart.addw() == ChartType2.PieExploded)
		{
			return false;
		}
		if (!chart.addd())
		{
			return false;
		}
		if (legend.afbm().bebw())
		{
			return false;
		}
		if (legend.azhj() != Alignment2.Bottom)
		{
			return false;
		}
		// Together with the next test, this requires Top to be below the line and Bottom to be at
		// or past it. For example, with Bottom 300 and afbu 10, a box from 290 to 320 passes.
		if (legend.afbm().akvj.Top >= bounds.Bottom + legend.afbu())
		{
			return false;
		}
		if (legend.afbm().akvj.Bottom < bounds.Bottom + legend.afbu())
		{
			return false;
		}
		// The centre uses integer division: with Left 0 and Width 201 it is 100, so a legend box
		// from 80 to 150 passes these two tests.
		if (legend.afbm().akvj.Left > bounds.Left + bounds.Width / 2)
		{
			return false;
		}
		if (legend.afbm().akvj.Right < bounds.Left + bounds.Width / 2)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Every series is checked. True only if the series include both a pie
	/// and a doughnut. The non-short-circuit &amp; is harmless because both values are plain
	/// booleans.
	/// </summary>
	private static bool HasBothKinds(ChartContext chart)
	{
		bool hasPie = false;
		bool hasDoughnut = false;
		for (int i = 0; i < chart.axnq().Count; i++)
		{
			if (chart.axnq().azfl(i).bwza(ChartType2.Pie))
			{
				hasPie = true;
			}
			if (chart.axnq().azfl(i).bwza(ChartType2.Doughnut))
			{
				hasDoughnut = true;
			}
		}

		return hasPie & hasDoughnut;
	}

	/// <summary>
	/// Sorts the series into axis groups the same way LayoutSection does, and returns a pooled
	/// string when no primary series exists. Otherwise it normalizes the kinds of every series,
	/// which changes each series in place, and then returns an empty string.
	/// </summary>
	internal static string ResolveTitle(ChartContext chart)
	{
		SeriesCollection3 secondarySeries;
		SeriesCollection3 allSeries = chart.axnq();
		SeriesCollection3 primarySeries = new SeriesCollection3(chart);
		secondarySeries = new SeriesCollection3(chart);
		foreach (ChartSeries3 series in allSeries)
		{
			if (series.bwyy() == AxisGroup.Primary)
			{
				primarySeries.azfl(series);
			}
			else
			{
				secondarySeries.azfl(series);
			}
		}

		if (primarySeries.Count == 0)
		{
			return StringPool.Lookup(-188059644);
		}

		NormalizeItemKinds(allSeries);

		new ChartSeries3(chart, null, ChartType2.Column);
		if (secondarySeries.Count > 0)
		{
			secondarySeries.azfl(0);
		}
		else
		{
			// With no secondary series, both secondary axes are hidden and their titles cleared,
			// so later drawing shows no secondary axis or title.
			chart.axnl().aawz(false);
			chart.axnl().bnuq().aixk(string.Empty);
			chart.axnt().aawz(false);
			chart.axnt().bnuq().aixk(string.Empty);
		}
		return string.Empty;
	}

	/// <summary>
	/// Reduces the chart type of every series to its basic kind.
	/// </summary>
	private static void NormalizeItemKinds(SeriesCollection3 items)
	{
		foreach (ChartSeries3 series in items)
		{
			// The first call passes the series' own knr value. For chart types not listed in the
			// switch, this is the only call that is made.
			series.bwyb(series.knr());
			switch (series.knr())
			{
				case ChartType2.Area:
				case ChartType2.Column:
				case ChartType2.Line:
				case ChartType2.LineWithDataMarkers:
					series.bwyb(ChartType2.Column);
					break;
				case ChartType2.Bar:
					series.bwyb(ChartType2.Bar);
					break;
				case ChartType2.Pie:
				case ChartType2.Pie3D:
				case ChartType2.PiePie:
				case ChartType2.PieExploded:
				case ChartType2.PieBar:
				// Pie3DExploded is grouped with the pie kinds, not with the doughnut kinds.
				case ChartType2.Pie3DExploded:
					series.bwyb(ChartType2.Pie);
					break;
				case ChartType2.Doughnut:
				case ChartType2.DoughnutExploded:
					series.bwyb(ChartType2.Doughnut);
					break;
				case ChartType2.AreaStacked:
				case ChartType2.ColumnStacked:
				case ChartType2.LineStacked:
				case ChartType2.LineStackedWithDataMarkers:
					series.bwyb(ChartType2.ColumnStacked);
					break;
				case ChartType2.Area100PercentStacked:
				case ChartType2.Column100PercentStacked:
				case ChartType2.Line100PercentStacked:
				case ChartType2.Line100PercentStackedWithDataMarkers:
					series.bwyb(ChartType2.Column100PercentStacked);
					break;
				case ChartType2.BarStacked:
					series.bwyb(ChartType2.BarStacked);
					break;
				case ChartType2.Bar100PercentStacked:
					series.bwyb(ChartType2.Bar100PercentStacked);
					break;
				case ChartType2.Scatter:
				case ChartType2.ScatterConnectedByCurvesWithDataMarker:
				case ChartType2.ScatterConnectedByCurvesWithoutDataMarker:
				case ChartType2.ScatterConnectedByLinesWithDataMarker:
				case ChartType2.ScatterConnectedByLinesWithoutDataMarker:
					series.bwyb(ChartType2.Scatter);
					break;
				case ChartType2.Radar:
				case ChartType2.RadarWithDataMarkers:
					series.bwyb(ChartType2.Radar);
					break;
				case ChartType2.RadarFilled:
					series.bwyb(ChartType2.RadarFilled);
					break;
				case ChartType2.Bubble:
				case ChartType2.Bubble3D:
					series.bwyb(ChartType2.Bubble);
					break;
				case ChartType2.Column3DStacked:
					series.bwyb(ChartType2.Column3DStacked);
					break;
				case ChartType2.Bar3DStacked:
					series.bwyb(ChartType2.Bar3DStacked);
					break;
				case ChartType2.Column3D100PercentStacked:
					series.bwyb(ChartType2.Column3D100PercentStacked);
					break;
				case ChartType2.Bar3D100PercentStacked:
					series.bwyb(ChartType2.Bar3D100PercentStacked);
					break;
			}
		}
	}

	/// <summary>
	/// Runs through every series and adjusts the axes of its group according to its basic kind. Pie
	/// and doughnut series hide both axes of their group, clear the titles and remove the bnun and
	/// bnuo fills. Radar series keep their axes visible, but set the value axis to Category and
	/// clear the titles and fills.
	/// </summary>
	private static void ResetItems(ChartContext chart, SeriesCollection3 primarySeries, SeriesCollection3 secondarySeries)
	{
		foreach (ChartSeries3 series in chart.axnq())
		{
			// Every series except scatter and bubble has its bwyg label mode set to None.
			if (series.bwyz() != ChartType2.Scatter)
			{
				if (series.bwyz() != ChartType2.Bubble)
				{
					series.bwyg().rwa(LabelMode2.None);
				}
			}

			switch (series.bwyz())
			{
				case ChartType2.Bubble:
					if (series.bwyy() == AxisGroup.Primary)
					{
						chart.axnk().aawv(false);
					}
					else
					{
						chart.axnl().aawv(false);
					}
					break;
				case ChartType2.Doughnut:
				case ChartType2.Pie:
					if (series.bwyp())
					{
						series.knv(true);
					}
					// adck is switched off for pie, doughnut and radar series, whichever axis
					// group they belong to.
					chart.adck(false);
					if (series.bwyy() == AxisGroup.Primary)
					{
						chart.axnk().aawz(false);
						chart.axnk().bnuq().aixk(string.Empty);
						chart.axns().aawz(false);
						chart.axns().bnuq().aixk(string.Empty);
						chart.axnk().bnun().aede(FillStyle4.None);
						chart.axnk().bnuo().aede(FillStyle4.None);
						chart.axns().bnun().aede(FillStyle4.None);
						chart.axns().bnuo().aede(FillStyle4.None);
					}
					else
					{
						chart.axnl().aawz(false);
						chart.axnl().bnuq().aixk(string.Empty);
						chart.axnt().aawz(false);
						chart.axnt().bnuq().aixk(string.Empty);
						chart.axnl().bnun().aede(FillStyle4.None);
						chart.axnl().bnuo().aede(FillStyle4.None);
						chart.axnt().bnun().aede(FillStyle4.None);
						chart.axnt().bnuo().aede(FillStyle4.None);
					}
					break;
				case ChartType2.Radar:
				case ChartType2.RadarFilled:
					chart.adck(false);
					if (series.bwyy() == AxisGroup.Primary)
					{
						chart.axnk().aaww(AxisKind3.Category);
						chart.axnk().bnuq().aixk(string.Empty);
						chart.axns().bnuq().aixk(string.Empty);
						chart.axnk().bnun().aede(FillStyle4.None);
						chart.axnk().bnuo().aede(FillStyle4.None);
					}
					else
					{
						chart.axnl().aaww(AxisKind3.Category);
						chart.axnl().bnuq().aixk(string.Empty);
						chart.axnt().bnuq().aixk(string.Empty);
						chart.axnl().bnun().aede(FillStyle4.None);
						chart.axnl().bnuo().aede(FillStyle4.None);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Returns true only when the axis is not aaxp, its bnuk passes IsLayoutEligible, and the case
	/// flag1 true with flag2 false does not hold. For example, flag1 false and flag2 true gives
	/// true when the first two conditions are met.
	/// </summary>
	private static bool IsSuppressed(Axis2 axis, bool flag1, bool flag2)
	{
		if (axis.aaxp())
		{
			return false;
		}
		if (!IsLayoutEligible(axis.bnuk()))
		{
			return false;
		}
		if (flag1 && !flag2)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// A mix of scatter and other series sets aavg and returns, and LayoutSection later reads aavg
	/// when it picks the primary value-axis drawer. Scatter series alone instead call aawv(false)
	/// and set aavi. An empty collection, or one without scatter series, leaves the axis unchanged.
	/// </summary>
	private static void UpdateSectionFlags(SeriesCollection3 items, Axis2 axis)
	{
		bool hasScatter = false;
		bool hasOther = false;
		foreach (object item in items)
		{
			if (((ChartSeries3)item).bwyz() == ChartType2.Scatter)
			{
				hasScatter = true;
			}
			else
			{
				hasOther = true;
			}
		}
		if (hasScatter)
		{
			if (hasOther)
			{
				axis.aavg = true;
				return;
			}
			axis.aawv(false);
			axis.aavi = true;
		}
	}

	/// <summary>
	/// Returns true only when at least one series is a scatter series and no series is of another
	/// kind, so an empty collection gives false.
	/// </summary>
	private static bool AllSubreports(SeriesCollection3 items)
	{
		bool hasScatter = false;
		bool hasOther = false;
		foreach (object item in items)
		{
			if (((ChartSeries3)item).bwyz() == ChartType2.Scatter)
			{
				hasScatter = true;
			}
			else
			{
				hasOther = true;
			}
		}
		if (hasScatter && !hasOther)
		{
			return true;
		}
		return false;
	}
}
