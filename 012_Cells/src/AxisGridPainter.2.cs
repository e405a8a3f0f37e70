/*
 * Draws the parts of a chart axis onto a Canvas for a given plot rectangle: the axis line, major
 * and minor tick marks, and the text labels beside them. The grid-line methods draw the axis line
 * with axis.bxrv().cbll and then walk the tick values in axis.aaur, turning each value into a
 * pixel coordinate by linear interpolation between the axis bounds. The value-label and
 * category-label methods place and draw text, and write each drawn label into axis.aaus after
 * calling axis.aawz with the label count. Which way values run across the plot depends on
 * axis.aaxo(). The tick helpers share one rule for choosing the side of the axis that ticks are
 * drawn on.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisGridPainter
{
	/// <summary>
	/// Draws the axis line horizontally at y = axisPosition, then a tick at each value in axis.aaur
	/// that passes the spacing check, and finishes with DrawTickSeries over the full plot width.
	/// </summary>
	internal static void DrawHorizontalGridLines(Canvas canvas, ValueAxis axis, bool isOpposite, float axisPosition, Rectangle plotArea, Series series)
	{
		// An empty plot area returns before anything is drawn, the axis line included.
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		// The axis line spans the whole plot width at the height given by axisPosition.
		axis.bxrv().cbll(plotArea.X, axisPosition, plotArea.Right, axisPosition);
		if (!axis.aaxo())
		{
			// When axis.aaxo() is false, values run left to right from axis.aaya() at the left
			// edge to axis.aaxw() at the right.
			for (int i = 0; i < axis.aaur.Count; i++)
			{
				double value = (double)axis.aaur[i];
				// The neighbour is i-1 only from i = 2 on. Indexes 0 and 1 both compare with the
				// next value, so index 1 is checked against index 2, not index 0.
				int neighbour = (i - 1 > 0) ? i - 1 : i + 1;
				// With a single value, or at index 1 of a two-value list, no neighbour exists, so
				// the value is drawn without a spacing check.
				if (neighbour < axis.aaur.Count)
				{
					double other = (double)axis.aaur[neighbour];
					int decimals = ExportHelper.MaxDecimalPlaces(value, other);
					// The value is skipped unless its distance to the neighbour exactly equals
					// axis.aaxu() rounded to the larger decimal count of the two values. Any
					// uneven gap drops that tick.
					if (Math.Abs(ExportHelper.SubtractPrecise(value, other)) != ExportHelper.RoundToSignificant(axis.aaxu(), decimals))
					{
						continue;
					}
				}
				// Linear mapping. With aaya = 0, aaxw = 100, X = 50, width 200 and value 25, x =
				// 50 + 0.25 * 200 = 100.
				float x = (float)(plotArea.X + (value - axis.aaya()) / (axis.aaxw() - axis.aaya()) * plotArea.Width);
				DrawTickMarks(canvas, axis, isOpposite, x, axisPosition, plotArea);
			}
		}
		else
		{
			// The reversed direction walks the list backwards and measures from axis.aaxw(), so
			// the largest value lands at the left edge.
			for (int i = axis.aaur.Count - 1; i >= 0; i--)
			{
				double value = (double)axis.aaur[i];
				int neighbour = (i - 1 > 0) ? i - 1 : i + 1;
				if (neighbour < axis.aaur.Count)
				{
					double other = (double)axis.aaur[neighbour];
					int decimals = ExportHelper.MaxDecimalPlaces(value, other);
					if (Math.Abs(ExportHelper.SubtractPrecise(value, other)) != ExportHelper.RoundToSignificant(axis.aaxu(), decimals))
					{
						continue;
					}
				}
				float x = (float)(plotArea.X + (axis.aaxw() - value) / (axis.aaxw() - axis.aaya()) * plotArea.Width);
				DrawTickMarks(canvas, axis, isOpposite, x, axisPosition, plotArea);
			}
		}
		// The per-value ticks are drawn first. The call below then gets the full horizontal span
		// of the plot.
		DrawTickSeries(canvas, axis, isOpposite, axisPosition, plotArea.X, plotArea.Right, plotArea);
	}

	/// <summary>
	/// Draws the axis line vertically at x = axisPosition, then a major tick for each value that
	/// passes the spacing check. Minor ticks come per interval when axis.aaxl() is true, and once
	/// over the whole span otherwise.
	/// </summary>
	internal static void DrawVerticalGridLines(Canvas canvas, ValueAxis axis, bool isOpposite, float axisPosition, Rectangle plotArea, Series series)
	{
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		// Runs from the plot bottom to its top at the x given by axisPosition.
		axis.bxrv().cbll(axisPosition, plotArea.Bottom, axisPosition, plotArea.Y);
		ArrayList values = axis.aaur;
		// When axis.aaxl() is true, the bounds and step go through axis.aaxq, so positions are
		// computed in that transformed space and not on the raw values.
		double maximum = (axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw());
		double minimum = (axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya());
		double step = (axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu());
		// When the step has 15 or more significant decimals, the non-aaxo branch draws every value
		// without a spacing check. The other branch ignores this flag.
		bool checkSpacing = ExportHelper.CountSignificantDecimals(step) < 15;
		if (!axis.aaxo())
		{
			for (int i = values.Count - 1; i >= 0; i--)
			{
				// Here the position comes from the step count and not from the stored value. With
				// minimum 0, step 10 and 6 values, index 5 gives 0 and index 0 gives 50.
				double value = minimum + step * (double)(values.Count - 1 - i);
				// Skips the value when its gap to the neighbour differs from the step by more than
				// the fraction bace of the step. With step 10 and gap 12, the deviation is 0.2.
				bool skip = checkSpacing && ((i - 1 > 0) ? (Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(Convert.ToDouble(values[i]), Convert.ToDouble(values[i - 1]))))) / step > bace) : (i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(Convert.ToDouble(values[i]), Convert.ToDouble(values[i + 1]))))) / step > bace));
				if (skip)
				{
					continue;
				}
				// Maximum maps to the plot top and minimum to the bottom. With max 50, min 0, Y =
				// 10, height 200 and value 10, y = 10 + 40/50 * 200 = 170.
				float y = (float)(plotArea.Y + (maximum - value) / (maximum - minimum) * plotArea.Height);
				// Minor ticks between this value and the previous one are drawn before the major
				// tick. Index 0 has no previous value, so it gets none.
				if (axis.aaxl() && i > 0)
				{
					DrawLogarithmicTicks(canvas, axis, isOpposite, axisPosition, plotArea.Y, plotArea.Bottom, Convert.ToDouble(values[i - 1]), Convert.ToDouble(values[i]));
				}
				DrawAxisTicks(canvas, axis, isOpposite, axisPosition, y);
			}
		}
		else
		{
			for (int i = 0; i < values.Count; i++)
			{
				// This branch positions each tick from the stored value itself, not from a step
				// count.
				double value = Convert.ToDouble(values[i]);
				if (axis.aaxl())
				{
					axis.aaxp(value);
				}
				bool skip = (i - 1 > 0) ? (Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))))) / step > bace) : (i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))))) / step > bace);
				if (skip)
				{
					continue;
				}
				// Minimum maps to the plot top here, so larger values sit lower down.
				float y = (float)(plotArea.Y + (value - minimum) / (maximum - minimum) * plotArea.Height);
				if (axis.aaxl() && i < values.Count - 1)
				{
					DrawLogarithmicTicks(canvas, axis, isOpposite, axisPosition, plotArea.Y, plotArea.Bottom, Convert.ToDouble(values[i]), Convert.ToDouble(values[i + 1]));
				}
				DrawAxisTicks(canvas, axis, isOpposite, axisPosition, y);
			}
		}
		// For linear axes, minor ticks are drawn in one pass over the whole span. When aaxl() is
		// true, they were already drawn interval by interval above.
		if (!axis.aaxl())
		{
			DrawLinearTicks(canvas, axis, isOpposite, axisPosition, plotArea.Y, plotArea.Bottom);
		}
	}

	/// <summary>
	/// Draws the number labels of a value axis beside the plot area, records each label in
	/// axis.aaus, and moves the view rectangle of axis.bxsb() next to the labels before rendering
	/// it.
	/// </summary>
	internal static void DrawValueLabels(Canvas canvas, ValueAxis axis, bool isOpposite, float axisPosition, Rectangle plotArea, Series series, int extraWidth)
	{
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		ChartArea chartArea = axis.bxru();
		series.kpb();
		TextStyle3 style = axis.bxrz();
		ShapeNode3 firstNode = series.knl().aqjd(0);
		// The format and check flag come from the first series node. Without a node they default
		// to an empty format and true.
		string numberFormat = firstNode != null ? firstNode.GetLabel() : string.Empty;
		bool isChecked = firstNode != null ? firstNode.GetIsChecked() : true;
		bool useSeriesFormat = false;
		// Series formatting is used only when style.cbvg() is true and a first node exists.
		// Otherwise FormatCellText is used.
		if (style.cbvg() && firstNode != null)
		{
			useSeriesFormat = true;
		}
		WorksheetViewModel viewModel = axis.bxsb();
		TextAlignment2 horizontalAlignment = TextAlignment2.Right;
		float labelX = 0f;
		// Horizontal room taken before the labels. With aayt 3, aayv 4 and extraWidth 0, the gap
		// is 10.
		float gap = 2 * axis.aayt() + axis.aayv();
		gap += extraWidth;
		// Half the label box height, used to centre each label box vertically on its tick y.
		float halfHeight = axis.aauw / 2f + style.cbvr() / 10000;
		// axis.aauu chooses placement: 1 puts labels right-aligned left of the plot, 2 puts them
		// left-aligned right of the plot after the gap, and 3 places them beside axisPosition on
		// the side given by isOpposite. Other values keep labelX at 0.
		switch (axis.aauu)
		{
		case 1:
			labelX = plotArea.X - axis.aauv;
			// The view rectangle is shifted so that its right edge meets labelX.
			viewModel.GetView().auwq.X = (int)labelX - viewModel.GetView().auwq.Width;
			break;
		case 2:
			horizontalAlignment = TextAlignment2.Left;
			labelX = plotArea.Right;
			labelX += gap;
			viewModel.GetView().auwq.X = (int)(labelX + axis.aauv);
			break;
		case 3:
			if (isOpposite)
			{
				horizontalAlignment = TextAlignment2.Left;
				labelX = axisPosition;
				labelX += gap;
				viewModel.GetView().auwq.X = (int)(labelX + axis.aauv);
			}
			else
			{
				labelX = axisPosition - axis.aauv;
				viewModel.GetView().auwq.X = (int)labelX - viewModel.GetView().auwq.Width;
			}
			break;
		}
		// The view rectangle's top lines up with the plot top for every placement.
		viewModel.GetView().auwq.Y = plotArea.Y;
		ArrayList values = axis.aaur;
		double maximum = (axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw());
		double minimum = (axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya());
		double step = (axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu());
		// decimals ends up as the largest significant-decimal count among the maximum, the minimum
		// and the step.
		int maximumDecimals = ExportHelper.CountSignificantDecimals(maximum);
		int minimumDecimals = ExportHelper.CountSignificantDecimals(minimum);
		int decimals = ExportHelper.CountSignificantDecimals(step);
		if (maximumDecimals > decimals)
		{
			decimals = maximumDecimals;
		}
		if (minimumDecimals > decimals)
		{
			decimals = minimumDecimals;
		}
		if (!axis.aaxo())
		{
			// axis.aawz gets the value count before the loop writes axis.aaus by index. Skipped
			// indexes are left unwritten.
			axis.aawz(values.Count);
			for (int i = values.Count - 1; i >= 0; i--)
			{
				double value = minimum + step * (double)(values.Count - 1 - i);
				// Same deviation test as the grid lines, but the forward fallback also needs more
				// than two values. A two-value list is therefore never skipped in this branch.
				bool skip = decimals < 15 && ((i - 1 > 0) ? (Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(Convert.ToDouble(values[i]), Convert.ToDouble(values[i - 1]))))) / step > bace) : (i + 1 < values.Count && values.Count > 2 && Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(Convert.ToDouble(values[i]), Convert.ToDouble(values[i + 1]))))) / step > bace));
				if (skip)
				{
					continue;
				}
				float y = (float)(plotArea.Y + (maximum - value) / (maximum - minimum) * plotArea.Height);
				// Labels that would sit above the plot top are dropped, and aauu 0 means no labels
				// at all.
				if (y < plotArea.Y || axis.aauu == 0)
				{
					continue;
				}
				// Rounding removes drift from minimum + step * k. For example, 0.1 * 3 is
				// 0.30000000000000004 as a double and can print as 0.3 with one decimal.
				if (decimals < 15)
				{
					value = ExportHelper.RoundToSignificant(value, decimals);
				}
				double displayValue = (axis.aaxl() ? axis.aaxp(value) : value);
				// When axis.aays() is true, the pooled format string replaces the series format
				// for this and later labels. Otherwise, linear values are scaled by 10 raised to
				// GetNumericValue(), so 2 with exponent 3 shows as 2000.
				if (axis.aays())
				{
					numberFormat = StringPool.Lookup(-187824775);
				}
				else if (!axis.aaxl())
				{
					displayValue *= Math.Pow(10.0, axis.bxsb().GetNumericValue());
				}
				Color color = style.GetColor();
				string text = string.Empty;
				if (useSeriesFormat)
				{
					text = CellRenderer3.FormatValue(chartArea.adex(), displayValue, numberFormat, isChecked, chartArea.aded());
					color = CellRenderer3.GetConditionalColor(displayValue, numberFormat, color, axis);
				}
				else
				{
					text = FormatCellText(axis, displayValue);
					color = CellRenderer3.GetConditionalColor(displayValue, style.cbvf(), color, axis);
				}
				// The box is axis.aauv - gap + extraWidth wide. The reversed branch below leaves
				// extraWidth out of the width.
				RectangleF layout = new RectangleF(labelX, y - halfHeight, axis.aauv - gap + extraWidth, axis.aauw);
				// RectangleF is a struct, so PositionLabel gets the box before the one-pixel
				// widening below.
				PositionLabel(axis, text, layout);
				// Outside placement 3, right-aligned text grows one pixel to the left and
				// left-aligned text one pixel to the right.
				if (axis.aauu != 3)
				{
					if (horizontalAlignment == TextAlignment2.Right)
					{
						layout.X -= 1f;
						layout.Width += 1f;
					}
					if (horizontalAlignment == TextAlignment2.Left)
					{
						layout.Width += 1f;
					}
				}
				DrawRotatedTextWithFormat(canvas, Rectangle.Round(layout), text, style.cbvi(), (object)style.cbvd() as FormattedItem, style.GetFont(), color, horizontalAlignment, TextAlignment2.Center, StringFormat.GenericTypographic, chartArea.rno());
				axis.aaus[i] = text;
			}
		}
		else
		{
			// In the reversed direction, each label uses its stored value and minimum sits at the
			// top. There is no check here against the plot top, and the spacing test does not
			// depend on decimals.
			axis.aawz(values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				double value = Convert.ToDouble(values[i]);
				bool skip = (i - 1 > 0) ? (Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))))) / step > bace) : (i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(step, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))))) / step > bace);
				if (skip)
				{
					continue;
				}
				float y = (float)(plotArea.Y + (value - minimum) / (maximum - minimum) * plotArea.Height);
				if (axis.aauu == 0)
				{
					continue;
				}
				if (decimals < 15)
				{
					value = ExportHelper.RoundToSignificant(value, decimals);
				}
				double displayValue = (axis.aaxl() ? axis.aaxp(value) : value);
				if (axis.aays())
				{
					numberFormat = StringPool.Lookup(-187824775);
				}
				else if (!axis.aaxl())
				{
					displayValue *= Math.Pow(10.0, axis.bxsb().GetNumericValue());
				}
				string text = string.Empty;
				Color color = style.GetColor();
				if (useSeriesFormat)
				{
					text = CellRenderer3.FormatValue(chartArea.adex(), displayValue, numberFormat, isChecked, chartArea.aded());
					color = CellRenderer3.GetConditionalColor(displayValue, numberFormat, color, axis);
				}
				else
				{
					text = FormatCellText(axis, displayValue);
					color = CellRenderer3.GetConditionalColor(displayValue, style.cbvf(), color, axis);
				}
				RectangleF layout = new RectangleF(labelX, y - halfHeight, axis.aauv - gap, axis.aauw);
				PositionLabel(axis, text, layout);
				if (axis.aauu != 3)
				{
					if (horizontalAlignment == TextAlignment2.Right)
					{
						layout.X -= 1f;
						layout.Width += 1f;
					}
					if (horizontalAlignment == TextAlignment2.Left)
					{
						layout.Width += 1f;
					}
				}
				DrawRotatedTextWithFormat(canvas, Rectangle.Round(layout), text, style.cbvi(), (object)style.cbvd() as FormattedItem, style.GetFont(), color, horizontalAlignment, TextAlignment2.Center, StringFormat.GenericTypographic, chartArea.rno());
				axis.aaus[i] = text;
			}
		}
		// The view is rendered once, after its position was set and all labels were drawn.
		viewModel.Render();
	}

	/// <summary>
	/// Returns a new array sized to axis.aaur.Count with every element null, after calling
	/// axis.aaxh(). Nothing here fills it.
	/// </summary>
	internal static string[] CreateCategoryLabelArray(ValueAxis axis)
	{
		string[] labels = new string[axis.aaur.Count];
		axis.aaxh();
		return labels;
	}

	/// <summary>
	/// When axis.bxrw().bcgp() is non-zero, works out the label's drawn rectangle and passes it to
	/// axis.bxrw().asub. Otherwise it does nothing.
	/// </summary>
	private static void PositionLabel(ValueAxis axis, string text, RectangleF bounds)
	{
		if (axis.bxrw().bcgp() != 0)
		{
			Canvas canvas = axis.bxru().rnj();
			TextStyle3 style = axis.bxrz();
			Size textSize = TextLayoutHelper.MeasureTextBounds(canvas, text, style.cbvi(), style.GetFont(), axis.bxru().addl().auwq.Size, TextAlignment2.Center, TextAlignment2.Center, style.cbvs(), axis.bxru().rno());
			RectangleF labelBounds = RectangleF.Empty;
			// At rotation 0, the measured text sits at the bottom-right of the bounds, pulled left
			// by half the width difference between the two measurements. With textSize width 40,
			// measured width 30, X 100 and width 50, the X is 100 + 20 - 5 = 115.
			if (style.cbvi() == 0)
			{
				SizeF measured = ExportHelper.MeasureTextWithBounds(canvas, axis.bxru().rno(), text, style.GetFont(), bounds.Size);
				float offset = (textSize.Width - measured.Width) / 2f;
				labelBounds = new RectangleF(bounds.X + (bounds.Width - measured.Width) - offset, bounds.Y + (bounds.Height - measured.Height), measured.Width, measured.Height);
			}
			else if (Math.Abs(style.cbvi()) % 90 == 0)
			{
				SizeF measured = ExportHelper.MeasureTextWithBounds(canvas, axis.bxru().adbl, text, style.GetFont(), new SizeF(bounds.Height, bounds.Width));
				labelBounds = new RectangleF(bounds.X, bounds.Y, measured.Height, measured.Width);
			}
			else
			{
				// Any other angle reports the given bounds unchanged.
				labelBounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
			axis.bxrw().asub(labelBounds);
		}
	}

	/// <summary>
	/// Draws one major tick of length axis.aayt() at position y. Forward is toward larger x from
	/// axisPosition and backward toward smaller x.
	/// </summary>
	private static void DrawAxisTicks(Canvas canvas, ValueAxis axis, bool isOpposite, float axisPosition, float position)
	{
		ValueAxis crossAxis = SelectAxis(axis);
		bool drawForward = false;
		bool drawBackward = false;
		// Inside draws forward, or backward when isOpposite is true. Outside does the reverse.
		// crossAxis.aauq flips either choice, and Cross draws both sides. Any other mode draws
		// nothing.
		switch (axis.aaxt())
		{
		case TickMode.Inside:
			drawForward = true;
			if (isOpposite)
			{
				drawForward = false;
				drawBackward = true;
			}
			if (crossAxis.aauq)
			{
				if (isOpposite)
				{
					drawForward = true;
					drawBackward = false;
				}
				else
				{
					drawForward = false;
					drawBackward = true;
				}
			}
			break;
		case TickMode.Outside:
			drawBackward = true;
			if (isOpposite)
			{
				drawBackward = false;
				drawForward = true;
			}
			if (crossAxis.aauq)
			{
				if (!isOpposite)
				{
					drawForward = true;
					drawBackward = false;
				}
				else
				{
					drawForward = false;
					drawBackward = true;
				}
			}
			break;
		case TickMode.Cross:
			drawForward = true;
			drawBackward = true;
			break;
		}
		if (drawForward)
		{
			axis.bxrv().cbll(axisPosition, position, axisPosition + axis.aayt(), position);
		}
		if (drawBackward)
		{
			axis.bxrv().cbll(axisPosition - axis.aayt(), position, axisPosition, position);
		}
	}

	/// <summary>
	/// Draws minor ticks of length axis.aayu() evenly along the span from start to end, using the
	/// same side rules as the major ticks but with the mode taken from axis.aaxx().
	/// </summary>
	private static void DrawLinearTicks(Canvas canvas, ValueAxis axis, bool isOpposite, float axisPosition, float start, float end)
	{
		if (axis.aaxx() == TickMode.None)
		{
			return;
		}
		ValueAxis crossAxis = SelectAxis(axis);
		bool drawForward = false;
		bool drawBackward = false;
		switch (axis.aaxx())
		{
		case TickMode.Inside:
			drawForward = true;
			if (isOpposite)
			{
				drawForward = false;
				drawBackward = true;
			}
			if (crossAxis.aauq)
			{
				if (isOpposite)
				{
					drawForward = true;
					drawBackward = false;
				}
				else
				{
					drawForward = false;
					drawBackward = true;
				}
			}
			break;
		case TickMode.Outside:
			drawBackward = true;
			if (isOpposite)
			{
				drawBackward = false;
				drawForward = true;
			}
			if (crossAxis.aauq)
			{
				if (!isOpposite)
				{
					drawForward = true;
					drawBackward = false;
				}
				else
				{
					drawForward = false;
					drawBackward = true;
				}
			}
			break;
		case TickMode.Cross:
			drawForward = true;
			drawBackward = true;
			break;
		}
		// Pixel distance per minor unit. With aaxy 5, bounds 0 to 100 and a 200-pixel span, the
		// interval is 10.
		float interval = (float)(axis.aaxy() / (axis.aaxw() - axis.aaya()) * (end - start));
		float current;
		// When aaxo() is false, ticks start at the end and step toward start. Otherwise they start
		// at start and step toward the end.
		if (!axis.aaxo())
		{
			current = end;
			interval = -interval;
		}
		else
		{
			current = start;
		}
		// The do-while draws the first tick before any bounds check, then stops once the position
		// leaves the span from start to end.
		do
		{
			if (drawForward)
			{
				axis.bxrv().cbll(axisPosition, current, axisPosition + axis.aayu(), current);
			}
			if (drawBackward)
			{
				axis.bxrv().cbll(axisPosition - axis.aayu(), current, axisPosition, current);
			}
			current += interval;
		}
		while (start <= current && current <= end);
	}

	/// <summary>
	/// Draws minor ticks between two adjacent major values on a transformed axis. Both values go
	/// through axis.aaxp, and the step is the upper result divided by axis.aaxm().
	/// </summary>
	private static void DrawLogarithmicTicks(Canvas canvas, ValueAxis axis, bool isOpposite, float axisPosition, float start, float end, double upperValue, double lowerValue)
	{
		if (axis.aaxx() == TickMode.None)
		{
			return;
		}
		ValueAxis crossAxis = SelectAxis(axis);
		bool drawForward = false;
		bool drawBackward = false;
		switch (axis.aaxx())
		{
		case TickMode.Inside:
			drawForward = true;
			if (isOpposite)
			{
				drawForward = false;
				drawBackward = true;
			}
			if (crossAxis.aauq)
			{
				if (isOpposite)
				{
					drawForward = true;
					drawBackward = false;
				}
				else
				{
					drawForward = false;
					drawBackward = true;
				}
			}
			break;
		case TickMode.Outside:
			drawBackward = true;
			if (isOpposite)
			{
				drawBackward = false;
				drawForward = true;
			}
			if (crossAxis.aauq)
			{
				if (!isOpposite)
				{
					drawForward = true;
					drawBackward = false;
				}
				else
				{
					drawForward = false;
					drawBackward = true;
				}
			}
			break;
		case TickMode.Cross:
			drawForward = true;
			drawBackward = true;
			break;
		}
		double lower = axis.aaxp(lowerValue);
		double upper = axis.aaxp(upperValue);
		double step = upper / axis.aaxm();
		double current = step;
		if (!axis.aaxo())
		{
			// Stops half a step below upper and needs 0.4 of a step above lower, so no tick falls
			// on either major tick. With lower 1, upper 10 and aaxm 10, ticks are drawn at 2
			// through 9.
			while (current < upper - step * 0.5)
			{
				if (current > lower + step * 0.4)
				{
					// The position is the tick's aaxq value measured between axis.aayp() and
					// axis.aayo(), scaled to the pixel span. Here it is measured upward from end,
					// and in the branch below downward from start.
					double distance = (axis.aaxq(current) - axis.aayp()) * (double)(end - start) / (axis.aayo() - axis.aayp());
					float y = (float)((double)end - distance);
					if (drawForward)
					{
						axis.bxrv().cbll(axisPosition, y, axisPosition + axis.aayu(), y);
					}
					if (drawBackward)
					{
						axis.bxrv().cbll(axisPosition - axis.aayu(), y, axisPosition, y);
					}
				}
				current += step;
			}
			return;
		}
		while (current < upper - step * 0.5)
		{
			if (current > lower + step * 0.4)
			{
				double distance = (axis.aaxq(current) - axis.aayp()) * (double)(end - start) / (axis.aayo() - axis.aayp());
				float y = (float)((double)start + distance);
				if (drawForward)
				{
					axis.bxrv().cbll(axisPosition, y, axisPosition + axis.aayu(), y);
				}
				if (drawBackward)
				{
					axis.bxrv().cbll(axisPosition - axis.aayu(), y, axisPosition, y);
				}
			}
			current += step;
		}
	}

	/// <summary>
	/// Draws one label per histogram bin along a horizontal category axis. Each label is centred on
	/// its slot, written into axis.aaus, and drawn by one of several routes chosen by wrapping and
	/// rotation.
	/// </summary>
	internal static void DrawCategoryLabels(Canvas canvas, ValueAxis axis, bool isOpposite, float axisPosition, Rectangle plotArea, int maxDataIndex, bool isSecondary)
	{
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		float labelTop = 0f;
		TextAlignment2 verticalAlignment = TextAlignment2.Top;
		float offset = 0f;
		// The baseline offset from the text style pushes labels away from the plot edge only when
		// placement is enabled.
		if (axis.aauu != 0)
		{
			offset += axis.bxrz().GetBaselineOffset();
		}
		float anchorY = 0f;
		// Placement 1 hangs labels below the plot and placement 2 stacks them above it,
		// bottom-aligned. Placement 3 follows axisPosition, on the side given by isOpposite.
		// anchorY is the edge the text keeps to.
		if (axis.aauu == 1)
		{
			labelTop = plotArea.Bottom + offset;
			anchorY = plotArea.Bottom + offset;
		}
		else if (axis.aauu == 2)
		{
			verticalAlignment = TextAlignment2.Bottom;
			labelTop = plotArea.Y - offset - axis.aaux;
			anchorY = plotArea.Y - offset;
		}
		else if (axis.aauu == 3)
		{
			if (isOpposite)
			{
				labelTop = axisPosition - offset - axis.aaux;
				anchorY = axisPosition - offset;
				verticalAlignment = TextAlignment2.Bottom;
			}
			else
			{
				labelTop = axisPosition + offset;
				anchorY = axisPosition + offset;
			}
		}
		ChartArea chartArea = axis.bxru();
		chartArea.addj();
		TextStyle3 style = axis.bxrz();
		ArrayList points;
		// axis.aaxf() decides which point list of chartArea.addj() supplies per-label number
		// formats.
		if (axis.aaxf() == 0)
		{
			points = chartArea.addj().aeyn();
			chartArea.addj().aeyp();
		}
		else
		{
			points = chartArea.addj().aeyo();
			chartArea.addj().aeyr();
		}
		Histogram histogram = chartArea.adas;
		int binCount = histogram.binCount;
		float slotCount;
		// When neither condition holds, labels sit on slot boundaries. Then there is one slot
		// fewer than bins, at least 1, plus half a slot when axis.bxro is set.
		if (axis.aaxb() || chartArea.addc())
		{
			slotCount = binCount;
		}
		else
		{
			slotCount = binCount - 1;
			if (slotCount == 0f)
			{
				slotCount = 1f;
			}
			if (axis.bxro)
			{
				slotCount += 0.5f;
			}
		}
		// Examples with width 400 and 5 bins: 80 pixels per slot with a label centred in each
		// slot, or 100 pixels per slot with the first label on the plot's left edge.
		double slotWidth = (double)plotArea.Width / (double)slotCount;
		SizeF maxLabelSize = new SizeF(axis.aauy, axis.aaux);
		axis.aawz(binCount);
		for (int i = 0; i < binCount; i++)
		{
			double slotEnd = (i + 1) * slotWidth;
			// Moving the slot end back by half a slot makes the slot centre fall on the boundary.
			// With 100-pixel slots, bin 0 is centred at plotArea.X.
			if (!axis.aaxb() && !axis.bxru().addc())
			{
				slotEnd -= slotWidth / 2.0;
			}
			float slotLeft;
			float slotCenter;
			// When aaxo() is true, slots are measured from the right edge, so bin 0 sits at the
			// right.
			if (!axis.aaxo())
			{
				slotLeft = (float)(plotArea.X + slotEnd - slotWidth);
				slotCenter = (float)(plotArea.X + slotEnd - slotWidth / 2.0);
			}
			else
			{
				slotLeft = (float)(plotArea.X + plotArea.Width - slotEnd);
				slotCenter = (float)(plotArea.X + plotArea.Width - slotEnd + slotWidth / 2.0);
			}
			int dataIndex = i;
			// Bins beyond maxDataIndex take their format, colour and stored size from index 0.
			if (i > maxDataIndex)
			{
				dataIndex = 0;
			}
			// Labels beyond axis.aaur.Count, or with placement 0, are not drawn.
			if (axis.aauu == 0 || i >= axis.aaur.Count)
			{
				continue;
			}
			Color color = style.GetColor();
			// A point's format is read only when i is below the point count. Otherwise the format
			// is empty.
			string numberFormat = ((i < points.Count) ? ((DataPoint)points[dataIndex]).bcce() : string.Empty);
			if (i < points.Count)
			{
				((DataPoint)points[dataIndex]).bccd();
			}
			string label = histogram.labels[i];
			axis.aaus[i] = label;
			color = CellRenderer3.GetConditionalColor(axis.aaur[dataIndex], numberFormat, color, axis);
			// The label height shrinks to the measured text height when that is smaller than
			// axis.aaux.
			float labelHeight = axis.aaux;
			Size measured = TextLayoutHelper.MeasureTextBoundsF(canvas, label, style.cbvi(), style.GetFont(), maxLabelSize, TextAlignment2.Center, TextAlignment2.Center, style.cbvs(), chartArea.rno());
			if (measured.Height < axis.aaux)
			{
				labelHeight = measured.Height;
			}
			// A box axis.aauy wide, centred on the slot centre, starting at labelTop.
			RectangleF layout = new RectangleF((float)(slotLeft + slotWidth / 2.0 - axis.aauy / 2f), labelTop, axis.aauy, labelHeight);
			ExportHelper.IsStrictNumber(label);
			ArrayList runs = ExportHelper.SplitTextIntoRuns(label, style.cbvn(), style.cbvd(), false);
			// A non-zero wrap setting takes priority over rotation. Angles of 0 and ±90 are drawn
			// in rectangles. Other angles go to the angled routines, with a border variant when
			// the text splits into runs.
			if (style.cbvs() != 0)
			{
				Size wrapped = TextLayoutHelper.MeasureTextBoundsF(canvas, label, style.cbvi(), style.GetFont(), layout.Size, TextAlignment2.Center, TextAlignment2.Center, style.cbvs(), chartArea.rno());
				TextLayoutHelper.DrawWrappedText(canvas, label, style.GetFont(), color, slotCenter - wrapped.Width / 2f, labelTop, wrapped.Width, wrapped.Height, style.cbvs(), axis.aayc().cbvn());
			}
			else if (style.cbvi() == 0 || style.cbvi() == 90 || style.cbvi() == -90)
			{
				TextAlignment2 horizontalAlignment = TextAlignment2.Center;
				TextAlignment2 lineAlignment = TextAlignment2.Center;
				if (style.cbvi() == 90 || style.cbvi() == -90)
				{
					Size rotated = TextLayoutHelper.MeasureTextBoundsF(canvas, label, style.cbvi(), style.GetFont(), layout.Size, horizontalAlignment, lineAlignment, style.cbvs(), chartArea.rno());
					SizeF textSize = ExportHelper.MeasureTextWithBounds(canvas, chartArea.rno(), label, style.GetFont(), new SizeF(layout.Height, layout.Width));
					// For Emf and Svg output, a zero text measurement falls back to the rotated
					// height by the font height.
					if (chartArea.adfa().bneq() == ImageFormatCode.Emf || chartArea.adfa().bneq() == ImageFormatCode.Svg)
					{
						if (textSize.Width == 0f || textSize.Height == 0f)
						{
							textSize = new SizeF(rotated.Height, style.GetFont().Height);
						}
					}
					RectangleF textBounds = new RectangleF((float)(slotLeft + slotWidth / 2.0 - rotated.Width / 2f), labelTop, rotated.Width, rotated.Height);
					// A label is wide when its rotated width is at least twice the text height.
					// With text height 12, a width of 30 counts as wide.
					bool isWide = rotated.Width >= textSize.Height * 2f;
					// Placement 2 puts the box bottom at anchorY, then moves it down by half the
					// gap between the rotated height and the text width. Other placements move up
					// unless wide, then clamp the bottom to chartArea.adcq().akwb() + akvz() - 1.
					if (axis.aauu == 2)
					{
						textBounds.Y = anchorY - rotated.Height;
						textBounds.Y += (rotated.Height - textSize.Width) / 2f;
					}
					else
					{
						if (!isWide)
						{
							textBounds.Y -= (rotated.Height - textSize.Width) / 2f;
						}
						if (textBounds.Bottom > chartArea.adcq().akwb() + chartArea.adcq().akvz() - 1)
						{
							textBounds.Y = chartArea.adcq().akwb() + chartArea.adcq().akvz() - 1 - textBounds.Height;
						}
					}
					// A narrow box that is not wide is widened to the text height plus one pixel.
					if (textBounds.Width < rotated.Height && !isWide)
					{
						textBounds.Width = textSize.Height + 1f;
					}
					// PositionLabel receives the unrotated layout box, not the adjusted
					// textBounds.
					PositionLabel(axis, label, layout);
					DrawTextInRectF(canvas, textBounds, label, style.cbvi(), style.GetFont(), color, horizontalAlignment, lineAlignment);
				}
				else
				{
					lineAlignment = verticalAlignment;
					RectangleF bounds = new RectangleF(layout.X, layout.Y, layout.Width, layout.Height);
					// A positive stored size in axis.bxrs for this index overrides the default box
					// size.
					if (axis.bxrs != null)
					{
						Size labelSize = axis.bxrs[dataIndex];
						if (labelSize.Width > 0 && labelSize.Height > 0)
						{
							bounds.Width = labelSize.Width;
							bounds.Height = labelSize.Height;
						}
					}
					PositionLabel(axis, label, bounds);
					float lineRatio = bounds.Height / style.GetFont().Height;
					// A single-line, unrotated label narrower than its slot is widened to the full
					// slot with its centre kept. With slot 100 and box 60, X moves left by 20 and
					// the width becomes 100.
					if (style.cbvi() == 0 && lineRatio < 1.5f && horizontalAlignment == TextAlignment2.Center && slotWidth > bounds.Width)
					{
						bounds.X -= ((float)slotWidth - bounds.Width) / 2f;
						bounds.Width = (float)slotWidth;
					}
					FormattedItem item = (object)style.cbvd() as FormattedItem;
					// With a FormattedItem style, the font is rebuilt from its primary label at
					// the style font's size and style.
					if (item != null)
					{
						FontHandle fontHandle = new FontHandle(item.GetPrimaryLabel(), style.GetFont().Size, style.GetFont().Style);
						DrawTextInRectF(canvas, bounds, label, style.cbvi(), fontHandle.ojr(true), color, horizontalAlignment, lineAlignment);
					}
					else
					{
						DrawTextInRectF(canvas, bounds, label, style.cbvi(), style.GetFont(), color, horizontalAlignment, lineAlignment);
					}
				}
			}
			else if (runs.Count == 0)
			{
				DrawAngledLabel(chartArea.rnj(), axis.bxru(), label, new PointF(slotCenter, anchorY), new SizeF(axis.aauy, labelHeight), style.cbvi(), style.GetFont(), color, axis.aawv());
			}
			else
			{
				DrawAngledLabelWithBorder(chartArea.rnj(), axis.bxru(), label, new PointF(slotCenter, anchorY), new SizeF(axis.aauy, labelHeight), style.cbvi(), style.GetFont(), color, axis.aawv(), style);
			}
		}
	}
}
