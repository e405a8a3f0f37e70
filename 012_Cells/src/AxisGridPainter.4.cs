/*
 * Draws chart axis tick labels onto a Canvas: category labels along a vertical axis, time-scale
 * interval labels, value labels along a horizontal axis, and labels placed on a circle around the
 * plot centre. Each entry point first works out where the label column or row sits from
 * TickLabelPosition and a gap. It then derives a per-slot step from the plot size and formats each
 * value with either the axis number format or a source-linked caption. Labels are drawn through
 * DrawRotatedText, a text layout engine or the angled-label helpers. Every drawn string is also
 * stored in axis.LabelTexts, which InitLabelTexts must size first. Multi-level category captions
 * are drawn after the first-level labels by DrawStackedLabels and DrawLabelRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct AxisGridPainter
{
	/// <summary>
	/// Draws the labels of a vertical category axis in labelCount slots; flip and crossPosition
	/// matter only when TickLabelPosition is 3, and axes whose category type is TimeScale are
	/// handed to DrawIntervalLabels instead.
	/// </summary>
	internal static void DrawCategoryLabels(Canvas canvas, ValueAxis axis, bool flip, float crossPosition, Rectangle plotArea, int labelCount)
	{
		// An empty plot area draws nothing and leaves LabelTexts untouched.
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		if (axis.GetCategoryType() == AxisKind3.TimeScale)
		{
			AxisGridPainter.DrawIntervalLabels(canvas, axis, flip, crossPosition, plotArea);
			return;
		}
		ChartArea chartArea = axis.GetChartArea();
		float labelX = 0f;
		float anchorX = 0f;
		// The gap from the axis to the labels sums label spacing, tick length and scaled label
		// font height; labelX becomes the left edge of the label box and anchorX the edge nearest
		// the axis, which the angled-label helpers use.
		float gap = axis.GetLabelSpacing() + axis.GetTickLength() + axis.GetTickLabelStyle().GetScaledHeight();
		float halfLabelHeight = axis.LabelHeight / 2f;
		TextAlignment2 alignment = TextAlignment2.Right;
		// Position 1 puts the box left of the plot and right-aligns text, 2 puts it right of the
		// plot and left-aligns, 3 hangs it off crossPosition on the side chosen by flip; any other
		// value leaves labelX and anchorX at 0.
		if (axis.TickLabelPosition == 1)
		{
			labelX = plotArea.X - axis.LabelAreaWidth - gap;
			anchorX = plotArea.X - gap;
		}
		else if (axis.TickLabelPosition == 2)
		{
			labelX = plotArea.Right + gap;
			anchorX = plotArea.Right + gap;
			alignment = TextAlignment2.Left;
		}
		else if (axis.TickLabelPosition == 3)
		{
			if (flip)
			{
				labelX = crossPosition + gap;
				anchorX = crossPosition + gap;
				alignment = TextAlignment2.Left;
			}
			else
			{
				labelX = crossPosition - gap - axis.LabelAreaWidth;
				anchorX = crossPosition - gap;
			}
		}
		// Cross-between axes and charts with bar series give each category a full band, so the
		// height splits into labelCount parts; otherwise labels sit on division lines with
		// labelCount - 1 gaps, floored at 1 so a single label does not divide by zero. For
		// example, 5 labels on a 200-pixel plot give step 40 with bands and 50 without.
		int divisions = 0;
		if (axis.IsCrossBetween() || chartArea.HasBarSeries())
		{
			divisions = labelCount;
		}
		else
		{
			divisions = labelCount - 1;
			if (divisions == 0)
			{
				divisions = 1;
			}
		}
		double step = (double)plotArea.Height / (double)divisions;
		TextStyle3 labelStyle = axis.GetTickLabelStyle();
		ArrayList sourceLabels;
		ArrayList[] levels;
		// Axis group 0 reads the primary category captions and levels, any other group the
		// secondary ones.
		if ((int)axis.GetAxisGroup() == 0)
		{
			sourceLabels = chartArea.GetCategoryData().GetPrimaryLabels();
			levels = chartArea.GetCategoryData().GetPrimaryLevels();
		}
		else
		{
			sourceLabels = chartArea.GetCategoryData().GetSecondaryLabels();
			levels = chartArea.GetCategoryData().GetSecondaryLevels();
		}
		// Source-linked formatting needs at least one source caption; with none, the axis number
		// format is used even when the style is linked.
		bool useSourceFormat = false;
		if (labelStyle.IsLinkedToSource() && sourceLabels.Count > 0)
		{
			useSourceFormat = true;
		}
		// LabelTexts is sized before the loop because each drawn label writes into it by index.
		axis.InitLabelTexts(labelCount);
		for (int i = 0; i < labelCount; i++)
		{
			// With 5 labels, height 200 and no bands, i = 0 gives offset 50 and labelY = bottom -
			// 50 + 50, the bottom edge, while i = 4 gives offset 250 and the top edge. With bands
			// the extra half step moves each label to the middle of its band, e.g. bottom - 20 for
			// the first of 5 bands of 40.
			double offset = (double)(i + 1) * step;
			if (axis.IsCrossBetween() || axis.GetChartArea().HasBarSeries())
			{
				offset += step / 2.0;
			}
			float labelY;
			float anchorY;
			// A reversed axis counts down from the top edge instead of up from the bottom; labelY
			// and anchorY always hold the same slot line.
			if (axis.IsReversed())
			{
				labelY = (float)((double)plotArea.Y + offset - step);
				anchorY = (float)((double)plotArea.Y + offset - step);
			}
			else
			{
				labelY = (float)((double)(plotArea.Y + plotArea.Height) - offset + step);
				anchorY = (float)((double)(plotArea.Y + plotArea.Height) - offset + step);
			}
			TextAlignment2 horizontalAlignment = alignment;
			// A slot is skipped when the position is 0, when i is not a multiple of the label
			// interval, or when LabelValues has no entry for it.
			if (axis.TickLabelPosition != 0 && i % axis.GetLabelInterval() == 0 && i < axis.LabelValues.Count)
			{
				string text = string.Empty;
				Color color = labelStyle.GetColor();
				if (!useSourceFormat)
				{
					text = AxisGridPainter.FormatCellText(axis, axis.LabelValues[i]);
					color = CellRenderer3.GetConditionalColor(axis.LabelValues[i], labelStyle.GetNumberFormat(), color, axis);
				}
				else
				{
					string sourceFormat = string.Empty;
					bool sourceVisible = false;
					// Each category takes its format and visibility from the source caption at the
					// same index; slots beyond the captions get an empty format and false
					// visibility.
					sourceFormat = ((i < sourceLabels.Count) ? ((DataPoint)sourceLabels[i]).GetCaption() : string.Empty);
					sourceVisible = ((i < sourceLabels.Count) ? ((DataPoint)sourceLabels[i]).GetVisible() : false);
					text = CellRenderer3.FormatValue(chartArea.GetNumberFormatter(), axis.LabelValues[i], sourceFormat, sourceVisible, chartArea.GetDate1904());
					color = CellRenderer3.GetConditionalColor(axis.LabelValues[i], sourceFormat, color, axis);
				}
				axis.LabelTexts[i] = text;
				// Measured per-label sizes are used when present; otherwise every label is taken
				// to be LabelWidth by LabelHeight.
				SizeF labelSize = (axis.LabelSizes == null) ? new SizeF(axis.LabelWidth, axis.LabelHeight) : new SizeF((float)axis.LabelSizes[i].Width, (float)axis.LabelSizes[i].Height);
				// extent is the label's on-screen height: its height when unrotated, its width
				// when turned by ±90 degrees, and 0 for other angles, so the following check never
				// fires for them.
				float extent = 0f;
				if (axis.GetTickLabelStyle().GetRotation() == 0)
				{
					extent = labelSize.Height;
				}
				else if (Math.Abs(axis.GetTickLabelStyle().GetRotation()) == 90)
				{
					extent = labelSize.Width;
				}
				// A label taller than 1.5 font heights is centred instead of right-aligned;
				// left-aligned labels keep their alignment.
				if (extent > axis.GetTickLabelStyle().GetFont().Height * 1.5f && horizontalAlignment == TextAlignment2.Right)
				{
					horizontalAlignment = TextAlignment2.Center;
				}
				// The box is LabelAreaWidth by LabelAreaHeight, shifted up by half LabelHeight so
				// the slot line runs through the label.
				RectangleF labelRect = new RectangleF(labelX, labelY - halfLabelHeight, axis.LabelAreaWidth, axis.LabelAreaHeight);
				bool isNumeric = ExportHelper.IsStrictNumber(text);
				// When the text yields styled runs and the angle is 0 or ±90 it is laid out by the
				// text layout engine; otherwise the plain or angled drawing helpers below are
				// used.
				ArrayList runs = ExportHelper.SplitTextIntoRuns(text, labelStyle.GetTextOptions(), labelStyle.GetFontSpec(), false);
				if (runs.Count > 0 && (Math.Abs(labelStyle.GetRotation()) == 90 || labelStyle.GetRotation() == 0))
				{
					// The graphics state is saved because the rotated case changes the canvas
					// transform, and it is restored after rendering so later labels draw
					// untransformed.
					GraphicsState graphicsState = canvas.Save();
					RectangleF layoutRect = labelRect;
					if (labelStyle.GetRotation() != 0)
					{
						float centerX = layoutRect.X + layoutRect.Width / 2f;
						float centerY = layoutRect.Y + layoutRect.Height / 2f;
						// For ±90 degrees the box is rebuilt around the origin with width and
						// height swapped, then the canvas is moved to the box centre and turned by
						// the negative rotation; a 100 by 20 box, for example, becomes a 20 by 100
						// box at (-10, -50), which after the turn covers the original area.
						layoutRect = new RectangleF(-layoutRect.Height / 2f, -layoutRect.Width / 2f, layoutRect.Height, layoutRect.Width);
						canvas.TranslateTransform(centerX, centerY);
						canvas.RotateTransform((float)(-labelStyle.GetRotation()));
					}
					ItemList6 styledRuns = new ItemList6();
					ExportHelper.DrawRuns(runs, (ITextStyleCollection)styledRuns, labelStyle.GetFont(), color, (IFlagSet)new CellStyleData());
					TextAlignmentSettings alignmentSettings = new TextAlignmentSettings();
					alignmentSettings.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(TextAlignment2.Center));
					alignmentSettings.VerticalAlignment(TextLayoutHelper.ToStringAlignment(TextAlignment2.Center));
					new TextLayoutEngine3(layoutRect, alignmentSettings, (ITextStyleCollection)styledRuns, labelStyle.GetFont(), isNumeric, true)
					{
						styleSource = ((object)labelStyle.GetFontSpec() as FormattedItem),
						fontUsageSink = chartArea.GetRenderContext().GetFontUsageSink()
					}.Render(canvas, chartArea.IsHighQuality());
					canvas.Restore(graphicsState);
				}
				else if (labelStyle.GetRotation() == 0 || labelStyle.GetRotation() == 90 || labelStyle.GetRotation() == -90)
				{
					// Truncation applies only when the chart option enables it, the category axis
					// mode is not 0, the label is unrotated, neither wraps nor shrinks, is
					// centred, the chart is a stacked or clustered bar chart, and chart-level
					// label wrapping is off.
					if (axis.GetChartArea().GetChart().GetOptions().GetTruncateLabels() && (int)axis.GetCategoryAxisMode() != 0 && labelStyle.GetRotation() == 0 && !labelStyle.IsWrapText() && !labelStyle.IsShrinkToFit() && axis.GetLabelPlacement() == LabelPlacement.Center && (axis.GetChartArea().GetChartType() == ChartType2.BarStacked || axis.GetChartArea().GetChartType() == ChartType2.BarClustered) && !axis.GetChartArea().GetChart().IsWrapLabels())
					{
						SizeF textSize = canvas.MeasureString(text, labelStyle.GetFont());
						float textWidth = textSize.Width;
						bool truncated = false;
						// Text is cut only if it is wider than the box and twice its height
						// exceeds the slot step.
						if (textWidth > labelRect.Width && textSize.Height * 2f > step)
						{
							// The box first grows leftwards by the overflow but never by more than
							// its own X, so its left edge stops at 0; for example X = 30, box
							// width 80 and text width 120 widen it by 30 to 110.
							float extraWidth = Math.Min(labelRect.X, textWidth - labelRect.Width);
							labelRect.X -= extraWidth;
							labelRect.Width += extraWidth;
							// Characters are removed from the end one at a time, re-measuring with
							// the pooled suffix appended, until the result fits within half a
							// pixel or one character remains; the suffix is added only if
							// something was cut.
							while (textWidth > labelRect.Width + 0.5f && text.Length > 1)
							{
								text = text.Substring(0, text.Length - 1);
								textWidth = canvas.MeasureString(text + StringPool.Lookup(-187815518), labelStyle.GetFont()).Width;
								truncated = true;
							}
							if (truncated)
							{
								text += StringPool.Lookup(-187815518);
							}
						}
					}
					AxisGridPainter.PositionLabel(axis, text, labelRect);
					AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, horizontalAlignment, TextAlignment2.Center, chartArea.IsHighQuality());
				}
				else if (runs.Count == 0)
				{
					// Arbitrary angles without runs are drawn from the anchor point at the
					// axis-side edge rather than from the box.
					AxisGridPainter.DrawAngledLabel(canvas, axis.GetChartArea(), text, new PointF(anchorX, anchorY), new SizeF(axis.LabelAreaWidth, axis.LabelAreaHeight), labelStyle.GetRotation(), labelStyle.GetFont(), color, axis.GetLabelPlacement());
				}
				else
				{
					// Arbitrary angles with runs use DrawAngledLabelWithBorder, which additionally
					// receives the whole label style.
					AxisGridPainter.DrawAngledLabelWithBorder(canvas, axis.GetChartArea(), text, new PointF(anchorX, anchorY), new SizeF(axis.LabelAreaWidth, axis.LabelAreaHeight), labelStyle.GetRotation(), labelStyle.GetFont(), color, axis.GetLabelPlacement(), labelStyle);
				}
			}
		}
		// Multi-level captions are drawn only when levels and source captions exist and labels are
		// shown. levelsGap pushes the level columns out by one gap per level plus one, e.g. gap 10
		// and 2 levels give 30.
		if (levels != null && levels.Length != 0 && sourceLabels.Count > 0 && axis.TickLabelPosition != 0)
		{
			float levelsGap = gap * (float)(levels.Length + 1);
			bool leftSide = false;
			// lineStart is where separator lines begin: the plot edge for positions 1 and 2, the
			// crossing line for 3. For position 1 labelX is the left edge of the innermost level
			// column; otherwise it is that column's right edge, LabelWidth beyond the levels gap.
			float lineStart = (float)plotArea.X;
			if (axis.TickLabelPosition == 1)
			{
				labelX = plotArea.X - axis.LabelWidth - levelsGap;
				leftSide = true;
				lineStart = (float)plotArea.X;
			}
			else if (axis.TickLabelPosition == 2)
			{
				labelX = plotArea.Right + levelsGap + axis.LabelWidth;
				leftSide = false;
				lineStart = (float)plotArea.Right;
			}
			else if (axis.TickLabelPosition == 3)
			{
				if (flip)
				{
					labelX = crossPosition + levelsGap + axis.LabelWidth;
					leftSide = false;
				}
				else
				{
					labelX = crossPosition - levelsGap - axis.LabelWidth;
					leftSide = true;
				}
				lineStart = crossPosition;
			}
			// Level columns start from the end where the first category sits: the bottom edge, or
			// the top when reversed.
			float startY;
			if (!axis.IsReversed())
			{
				startY = (float)plotArea.Bottom;
			}
			else
			{
				startY = (float)plotArea.Y;
			}
			AxisGridPainter.DrawStackedLabels(canvas, levels, leftSide, axis, labelStyle, step, plotArea, gap, lineStart, labelX, startY);
		}
	}

	/// <summary>
	/// Draws each category level as a column of captions rotated 90 degrees, each centred over the
	/// categories it spans, with separator lines between groups. labelY walks along the axis by
	/// each node's span and is reset to startY for every level, while labelX moves one column
	/// outward per level.
	/// </summary>
	private static void DrawStackedLabels(Canvas canvas, ArrayList[] levels, bool leftSide, ValueAxis axis, TextStyle3 labelStyle, double step, Rectangle plotArea, float gap, float lineStart, float labelX, float labelY)
	{
		ChartArea chartArea = axis.GetChartArea();
		float startY = labelY;
		int i = 0;
		while (i < levels.Length)
		{
			Size size = new Size(0, 0);
			IList level = levels[i];
			for (int j = 0; j < level.Count; j++)
			{
				DataPoint point = (DataPoint)level[j];
				// A node spans CountNodes(point) category steps; a group covering 3 categories
				// with step 40 gets 120 pixels.
				float span = (float)(AxisGridPainter.CountNodes(point) * step);
				string text = CellRenderer3.FormatValue(chartArea.GetNumberFormatter(), point.GetValue(), point.GetCaption(), point.GetVisible(), chartArea.GetDate1904());
				// The caption is measured rotated 90 degrees inside a box as wide as the plot and
				// as tall as its span.
				size = TextLayoutHelper.MeasureTextBoundsF(chartArea.GetCanvas(), text, 90, labelStyle.GetFont(), new SizeF((float)plotArea.Size.Width, span), TextAlignment2.Center, TextAlignment2.Center, labelStyle.GetTextDirection(), chartArea.IsHighQuality());
				// On the left side labelX is the column's left edge; on the right side it is the
				// right edge, so the caption is shifted left by its width.
				float x = (leftSide ? labelX : (labelX - (float)size.Width));
				float y;
				if (!axis.IsReversed())
				{
					// The caption is centred on the middle of its span, which lies above labelY
					// normally and below it when reversed.
					y = labelY - span / 2f - size.Height / 2;
				}
				else
				{
					y = labelY + span / 2f - size.Height / 2;
				}
				RectangleF labelRect = new RectangleF(x, y, (float)size.Width, (float)size.Height);
				AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, 90, (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), labelStyle.GetColor(), TextAlignment2.Center, TextAlignment2.Distributed, chartArea.IsHighQuality());
				// A separator from lineStart to labelX marks the start of each group before labelY
				// moves past it.
				axis.GetLinePainter().DrawLine(lineStart, labelY, labelX, labelY);
				// With minor ticks on, the child items of this node also get boundary lines,
				// reaching one gap beyond this caption.
				if (axis.GetMinorTickMode() != TickMode.None)
				{
					float rowX = leftSide ? (labelX + (gap + (float)size.Width)) : (labelX - (gap + (float)size.Width));
					AxisGridPainter.DrawLabelRow(canvas, point.GetDescriptor(), lineStart, rowX, labelY, axis, step);
				}
				if (!axis.IsReversed())
				{
					labelY -= span;
				}
				else
				{
					labelY += span;
				}
			}
			// A closing line marks the end of the level. The next column's offset uses the width
			// of the last caption measured in this level, so a level with no items moves labelX by
			// gap alone.
			axis.GetLinePainter().DrawLine(lineStart, labelY, labelX, labelY);
			labelY = startY;
			labelX = (leftSide ? (labelX + (float)size.Width + gap) : (labelX - (float)size.Width - gap));
			i++;
		}
	}

	/// <summary>
	/// Draws one horizontal line per item at the far boundary of its span, walking from startY up
	/// the axis, or down when reversed; spans of 2 and 1 steps of 40 from y = 300 give lines at 220
	/// and 180.
	/// </summary>
	private static void DrawLabelRow(Canvas canvas, IItemList items, float fromX, float toX, float startY, ValueAxis axis, double step)
	{
		float y = startY;
		for (int i = 0; i < items.Count; i++)
		{
			float span = (float)(AxisGridPainter.CountNodes((DataPoint)items[i]) * step);
			if (!axis.IsReversed())
			{
				y -= span;
			}
			else
			{
				y += span;
			}
			axis.GetLinePainter().DrawLine(fromX, y, toX, y);
		}
	}

	/// <summary>
	/// Draws the major tick at (x, y) as a horizontal stroke of tick length to the right, to the
	/// left, or both. Inside ticks go right and outside ticks go left; flip swaps the side, and so
	/// does the axis from SelectAxis crossing at its maximum, so both together cancel out. Cross
	/// draws both sides and None draws nothing.
	/// </summary>
	private static void DrawAxisLines(Canvas canvas, ValueAxis axis, bool flip, float x, float y, Rectangle bounds)
	{
		ValueAxis crossAxis = AxisGridPainter.SelectAxis(axis);
		bool drawRight = false;
		bool drawLeft = false;
		switch (axis.GetMajorTickMode())
		{
		case TickMode.Inside:
			drawRight = true;
			if (flip)
			{
				drawRight = false;
				drawLeft = true;
			}
			if (!crossAxis.CrossesAtMaximum)
			{
				break;
			}
			if (flip)
			{
				drawRight = true;
				drawLeft = false;
				break;
			}
			drawRight = false;
			drawLeft = true;
			break;
		case TickMode.Outside:
			drawLeft = true;
			if (flip)
			{
				drawLeft = false;
				drawRight = true;
			}
			if (!crossAxis.CrossesAtMaximum)
			{
				break;
			}
			if (!flip)
			{
				drawRight = true;
				drawLeft = false;
				break;
			}
			drawRight = false;
			drawLeft = true;
			break;
		case TickMode.Cross:
			drawRight = true;
			drawLeft = true;
			break;
		case TickMode.None:
			break;
		}
		if (drawRight)
		{
			axis.GetLinePainter().DrawLine(x, y, x + axis.GetTickLength(), y);
		}
		if (drawLeft)
		{
			axis.GetLinePainter().DrawLine(x - axis.GetTickLength(), y, x, y);
		}
	}

	/// <summary>
	/// Time-scale variant of the category labels: each value is placed by how many base units it
	/// lies from the axis minimum, so uneven dates keep their spacing. The gap here is only the
	/// scaled font height, without spacing or tick length.
	/// </summary>
	private static void DrawIntervalLabels(Canvas canvas, ValueAxis axis, bool flip, float crossPosition, Rectangle plotArea)
	{
		ArrayList values = axis.LabelValues;
		ChartArea chartArea = axis.GetChartArea();
		float labelX = 0f;
		float gap = axis.GetTickLabelStyle().GetScaledHeight();
		TextAlignment2 alignment = TextAlignment2.Right;
		if (axis.TickLabelPosition == 1)
		{
			labelX = plotArea.X - axis.LabelWidth - gap;
		}
		else if (axis.TickLabelPosition == 2)
		{
			labelX = plotArea.Right + gap;
			alignment = TextAlignment2.Left;
		}
		else if (axis.TickLabelPosition == 3)
		{
			if (flip)
			{
				labelX = crossPosition + gap;
				alignment = TextAlignment2.Left;
			}
			else
			{
				labelX = crossPosition - gap - axis.LabelWidth;
			}
		}
		TextStyle3 labelStyle = axis.GetTickLabelStyle();
		ArrayList sourceLabels;
		ArrayList[] levels;
		if ((int)axis.GetAxisGroup() == 0)
		{
			sourceLabels = chartArea.GetCategoryData().GetPrimaryLabels();
			levels = chartArea.GetCategoryData().GetPrimaryLevels();
		}
		else
		{
			sourceLabels = chartArea.GetCategoryData().GetSecondaryLabels();
			levels = chartArea.GetCategoryData().GetSecondaryLevels();
		}
		bool useSourceFormat = false;
		if (labelStyle.IsLinkedToSource() && sourceLabels.Count > 0)
		{
			useSourceFormat = true;
		}
		// With multi-level categories, source formatting is used even if the style is not linked.
		if (levels != null && levels.Length != 0 && sourceLabels.Count > 0)
		{
			useSourceFormat = true;
		}
		// divisions counts base units between minimum and maximum, one more with bands, and is
		// floored at 1 otherwise; bounds 10 units apart give 10 gaps, or 11 bands.
		int divisions = 0;
		int maximum = (int)axis.GetMaximum();
		int minimum = (int)axis.GetMinimum();
		DateUnit baseUnit = axis.GetBaseUnit();
		if (chartArea.GetCategoryAxis().IsCrossBetween() || chartArea.HasBarSeries())
		{
			divisions = AxisGridPainter.DiffUnits(baseUnit, maximum, minimum, axis.GetChartArea().GetDate1904()) + 1;
		}
		else
		{
			divisions = AxisGridPainter.DiffUnits(baseUnit, maximum, minimum, axis.GetChartArea().GetDate1904());
			if (divisions == 0)
			{
				divisions = 1;
			}
		}
		double step = (double)plotArea.Height / (double)divisions;
		float labelY = 0f;
		axis.InitLabelTexts(values.Count);
		for (int i = 0; i < values.Count; i++)
		{
			// Values are truncated to whole numbers; a value 3 units past the minimum with step 20
			// sits 60 pixels from the start edge, plus 10 with bands.
			int value = Convert.ToInt32(axis.LabelValues[i]);
			int unitsFromStart = AxisGridPainter.DiffUnits(baseUnit, value, minimum, axis.GetChartArea().GetDate1904());
			float offset = (float)(step * (double)unitsFromStart);
			if (axis.IsCrossBetween() || chartArea.HasBarSeries())
			{
				offset += (float)(step / 2.0);
			}
			if (axis.IsReversed())
			{
				labelY = (float)plotArea.Y + offset;
			}
			else
			{
				labelY = (float)(plotArea.Y + plotArea.Height) - offset;
			}
			// labelY is moved from the slot line to the top of a LabelHeight box.
			labelY -= axis.LabelHeight / 2f;
			if (axis.TickLabelPosition != 0 && i % axis.GetLabelInterval() == 0)
			{
				string text = string.Empty;
				Color color = labelStyle.GetColor();
				if (!useSourceFormat)
				{
					text = AxisGridPainter.FormatCellText(axis, axis.LabelValues[i]);
					color = CellRenderer3.GetConditionalColor(axis.LabelValues[i], labelStyle.GetNumberFormat(), color, axis);
				}
				else
				{
					string sourceFormat = string.Empty;
					bool sourceVisible = false;
					// All interval labels share the format and visibility of the first source
					// caption; sourceLabels always has an entry whenever this branch runs.
					sourceFormat = ((DataPoint)sourceLabels[0]).GetCaption();
					sourceVisible = ((DataPoint)sourceLabels[0]).GetVisible();
					text = CellRenderer3.FormatValue(chartArea.GetNumberFormatter(), axis.LabelValues[i], sourceFormat, sourceVisible, chartArea.GetDate1904());
					color = CellRenderer3.GetConditionalColor(axis.LabelValues[i], sourceFormat, color, axis);
				}
				RectangleF labelRect = new RectangleF(labelX, labelY, axis.LabelWidth, axis.LabelHeight);
				AxisGridPainter.PositionLabel(axis, text, labelRect);
				AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, alignment, TextAlignment2.Center, chartArea.IsHighQuality());
				// Here the text is stored after drawing, at the same index as its value.
				axis.LabelTexts[i] = text;
			}
		}
	}

	/// <summary>
	/// Draws the labels of a horizontal value axis for one series, positions the view model's view
	/// next to them, and finally renders that view model.
	/// </summary>
	internal static void DrawValueLabels2(Canvas canvas, ValueAxis axis, bool flip, float crossPosition, Rectangle plotArea, Series series)
	{
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		if (axis.DisplayUnitLabel != null)
		{
			if (axis.TickLabelPosition == 1)
			{
				crossPosition += axis.DisplayUnitLabel.Bounds.Height + axis.GetLabelSpacing();
			}
			else if (axis.TickLabelPosition == 2)
			{
				crossPosition -= axis.DisplayUnitLabel.Bounds.Height + axis.GetLabelSpacing();
			}
		}
		ChartArea chartArea = axis.GetChartArea();
		float labelY = 0f;
		WorksheetViewModel viewModel = axis.GetViewModel();
		float gap = axis.GetTickLabelStyle().GetScaledHeight();
		// A display-unit label widens the gap by its height plus label spacing.
		if (axis.DisplayUnitLabel != null)
		{
			gap += axis.DisplayUnitLabel.Bounds.Height + axis.GetLabelSpacing();
		}
		// Position 1 puts the row below the plot and the view just under the row; position 2 puts
		// the row above the plot and the view above it, its Y reduced by its own height; position
		// 3 chooses between these around crossPosition, flip selecting the upper side.
		if (axis.TickLabelPosition == 1)
		{
			labelY = (float)plotArea.Bottom + gap;
			viewModel.GetView().Bounds.Y = (int)(labelY + axis.LabelHeight);
		}
		else if (axis.TickLabelPosition == 2)
		{
			labelY = (float)plotArea.Y - gap - axis.LabelHeight;
			viewModel.GetView().Bounds.Y = (int)labelY - viewModel.GetView().Bounds.Height;
		}
		else if (axis.TickLabelPosition == 3)
		{
			if (flip)
			{
				labelY = crossPosition - gap - axis.LabelHeight;
				viewModel.GetView().Bounds.Y = (int)labelY - viewModel.GetView().Bounds.Height;
			}
			else
			{
				labelY = crossPosition + gap;
				viewModel.GetView().Bounds.Y = (int)(labelY + axis.LabelHeight);
			}
		}
		// The view is right-aligned with the plot area.
		viewModel.GetView().Bounds.X = plotArea.Right - viewModel.GetView().Bounds.Width;
		TextStyle3 labelStyle = axis.GetTickLabelStyle();
		// Source formatting comes from the series' first label node: its text is the format and
		// GetIsLocked supplies the visibility flag; without a node the format is empty and
		// visibility true.
		ShapeNode3 firstLabel = series.GetLabelNodes().GetItem(0);
		string sourceFormat = (firstLabel != null) ? firstLabel.GetText() : string.Empty;
		bool sourceVisible = (firstLabel != null) ? firstLabel.GetIsLocked() : true;
		bool useSourceFormat = false;
		if (labelStyle.IsLinkedToSource() && firstLabel != null)
		{
			useSourceFormat = true;
		}
		ArrayList values = axis.LabelValues;
		// On a logarithmic axis the bounds and major unit go through ToLogScale, and positions
		// compare the label values against these converted bounds, while the text shows
		// ToDisplayValue of each value.
		double maximum = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMaximum()) : axis.GetMaximum();
		double minimum = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMinimum()) : axis.GetMinimum();
		double majorUnit = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMajorUnit()) : axis.GetMajorUnit();
		DoubleList shownValues = new DoubleList(values.Count, 0);
		List<string> texts = new List<string>();
		List<Color> colors = new List<Color>();
		for (int i = 0; i < values.Count; i++)
		{
			double value = Convert.ToDouble(values[i]);
			double displayValue = axis.IsLogarithmic() ? axis.ToDisplayValue(value) : value;
			// A value closer to a neighbour than majorUnit times bacd is dropped: from index 2 on
			// it is compared with the previous value, at indices 0 and 1 with the next one.
			// Dropped values get no text and no slot in LabelTexts.
			if (i - 1 > 0)
			{
				if (Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))) < majorUnit * AxisGridPainter.bacd)
				{
					continue;
				}
			}
			else if (i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))) < majorUnit * AxisGridPainter.bacd)
			{
				continue;
			}
			string text = string.Empty;
			Color color = labelStyle.GetColor();
			// Linear values are scaled by ten to the power of the view model's numeric value
			// before formatting, while positions use the unscaled value kept in shownValues; 2.5
			// with numeric value 3 is formatted as 2500.
			if (!axis.IsLogarithmic())
			{
				displayValue *= Math.Pow(10.0, (double)axis.GetViewModel().GetNumericValue());
			}
			if (useSourceFormat)
			{
				text = CellRenderer3.FormatValue(chartArea.GetNumberFormatter(), displayValue, sourceFormat, sourceVisible, chartArea.GetDate1904());
				color = CellRenderer3.GetConditionalColor(displayValue, sourceFormat, color, axis);
			}
			else
			{
				text = AxisGridPainter.FormatCellText(axis, displayValue);
				color = CellRenderer3.GetConditionalColor(displayValue, labelStyle.GetNumberFormat(), color, axis);
			}
			shownValues.Add(value);
			texts.Add(text);
			colors.Add(color);
		}
		// Positions map the value range linearly onto the plot width: with minimum 0, maximum 100,
		// X = 10 and width 200, value 25 lands at 60. The reversed branch measures from the
		// maximum instead, putting 25 at 160, and walks the list backwards.
		if (!axis.IsReversed())
		{
			axis.InitLabelTexts(shownValues.GetCount());
			for (int j = 0; j < shownValues.GetCount(); j++)
			{
				double value = shownValues[j];
				float labelX = (float)((double)plotArea.X + (value - minimum) / (maximum - minimum) * (double)plotArea.Width);
				if (axis.TickLabelPosition != 0)
				{
					string text = texts[j];
					axis.LabelTexts[j] = text;
					Color color = colors[j];
					SizeF constraintSize = new SizeF(10000f, 10000f);
					// The text is measured unrotated in a very large box; its height is used to
					// centre ±90-degree labels on labelX.
					Size size = TextLayoutHelper.MeasureTextBoundsF(canvas, text, 0, labelStyle.GetFont(), constraintSize, TextAlignment2.Center, TextAlignment2.Center, 0, chartArea.IsHighQuality());
					if (labelStyle.GetRotation() == 0)
					{
						// Unrotated labels are centred on labelX in a LabelWidth box.
						RectangleF labelRect = new RectangleF(labelX - axis.LabelWidth / 2f, labelY, axis.LabelWidth, axis.LabelHeight);
						AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, TextAlignment2.Center, TextAlignment2.Center, chartArea.IsHighQuality());
					}
					else if (labelStyle.GetRotation() == 90)
					{
						RectangleF labelRect = new RectangleF(labelX - (float)size.Height / 2f, labelY, axis.LabelWidth, axis.LabelHeight);
						TextAlignment2 alignment = TextAlignment2.Center;
						// For +90 degrees Near maps to right alignment and Far to left; -90 below
						// uses the opposite mapping.
						if (axis.GetLabelPlacement() == LabelPlacement.Near)
						{
							alignment = TextAlignment2.Right;
						}
						else if (axis.GetLabelPlacement() == LabelPlacement.Far)
						{
							alignment = TextAlignment2.Left;
						}
						AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, alignment, TextAlignment2.Center, chartArea.IsHighQuality());
					}
					else if (labelStyle.GetRotation() == -90)
					{
						RectangleF labelRect = new RectangleF(labelX - (float)size.Height / 2f, labelY, axis.LabelWidth, axis.LabelHeight);
						TextAlignment2 alignment = TextAlignment2.Center;
						if (axis.GetLabelPlacement() == LabelPlacement.Near)
						{
							alignment = TextAlignment2.Left;
						}
						else if (axis.GetLabelPlacement() == LabelPlacement.Far)
						{
							alignment = TextAlignment2.Right;
						}
						AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, alignment, TextAlignment2.Center, chartArea.IsHighQuality());
					}
					else
					{
						// Other angles are drawn from the point (labelX, labelY) on the chart
						// area's canvas, sized by the measured text.
						AxisGridPainter.DrawAngledLabel(chartArea.GetCanvas(), axis.GetChartArea(), text, new PointF(labelX, labelY), new SizeF((float)size.Width, (float)size.Height), labelStyle.GetRotation(), labelStyle.GetFont(), color, axis.GetLabelPlacement());
					}
				}
			}
		}
		else
		{
			// The drawing matches the branch above; only the position formula and the loop
			// direction differ.
			axis.InitLabelTexts(shownValues.GetCount());
			for (int j = shownValues.GetCount() - 1; j >= 0; j--)
			{
				double value = shownValues[j];
				float labelX = (float)((double)plotArea.X + (maximum - value) / (maximum - minimum) * (double)plotArea.Width);
				if (axis.TickLabelPosition != 0)
				{
					string text = texts[j];
					axis.LabelTexts[j] = text;
					Color color = colors[j];
					SizeF constraintSize = new SizeF(10000f, 10000f);
					Size size = TextLayoutHelper.MeasureTextBoundsF(canvas, text, 0, labelStyle.GetFont(), constraintSize, TextAlignment2.Center, TextAlignment2.Center, 0, chartArea.IsHighQuality());
					if (labelStyle.GetRotation() == 0)
					{
						RectangleF labelRect = new RectangleF(labelX - axis.LabelWidth / 2f, labelY, axis.LabelWidth, axis.LabelHeight);
						AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, TextAlignment2.Center, TextAlignment2.Center, chartArea.IsHighQuality());
					}
					else if (labelStyle.GetRotation() == 90)
					{
						RectangleF labelRect = new RectangleF(labelX - (float)size.Height / 2f, labelY, axis.LabelWidth, axis.LabelHeight);
						TextAlignment2 alignment = TextAlignment2.Center;
						if (axis.GetLabelPlacement() == LabelPlacement.Near)
						{
							alignment = TextAlignment2.Right;
						}
						else if (axis.GetLabelPlacement() == LabelPlacement.Far)
						{
							alignment = TextAlignment2.Left;
						}
						AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, alignment, TextAlignment2.Center, chartArea.IsHighQuality());
					}
					else if (labelStyle.GetRotation() == -90)
					{
						RectangleF labelRect = new RectangleF(labelX - (float)size.Height / 2f, labelY, axis.LabelWidth, axis.LabelHeight);
						TextAlignment2 alignment = TextAlignment2.Center;
						if (axis.GetLabelPlacement() == LabelPlacement.Near)
						{
							alignment = TextAlignment2.Left;
						}
						else if (axis.GetLabelPlacement() == LabelPlacement.Far)
						{
							alignment = TextAlignment2.Right;
						}
						AxisGridPainter.DrawRotatedText(canvas, Rectangle.Round(labelRect), text, labelStyle.GetRotation(), (object)labelStyle.GetFontSpec() as FormattedItem, labelStyle.GetFont(), color, alignment, TextAlignment2.Center, chartArea.IsHighQuality());
					}
					else
					{
						AxisGridPainter.DrawAngledLabel(chartArea.GetCanvas(), axis.GetChartArea(), text, new PointF(labelX, labelY), new SizeF((float)size.Width, (float)size.Height), labelStyle.GetRotation(), labelStyle.GetFont(), color, axis.GetLabelPlacement());
					}
				}
			}
		}
		// The view model is rendered only after its bounds were set above.
		viewModel.Render();
	}

	/// <summary>
	/// Places labels on a circle around the plot centre, one per point of the longest series,
	/// thinning them when there are many; returns early for an empty plot, an invisible axis or a
	/// Hidden axis kind.
	/// </summary>
	internal static void DrawPieLabels(Canvas canvas, SeriesCollection seriesCollection, ValueAxis axis, Rectangle plotArea)
	{
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		if (!axis.IsVisible())
		{
			return;
		}
		if (axis.GetAxisKind() == AxisKind2.Hidden)
		{
			return;
		}
		ChartArea chartArea = axis.GetChartArea();
		TextStyle3 labelStyle = axis.GetTickLabelStyle();
		seriesCollection.GetSeries(0);
		ArrayList sourceLabels;
		if ((int)axis.GetAxisGroup() == 0)
		{
			sourceLabels = chartArea.GetCategoryData().GetPrimaryLabels();
			chartArea.GetCategoryData().GetPrimaryLevels();
		}
		else
		{
			sourceLabels = chartArea.GetCategoryData().GetSecondaryLabels();
			chartArea.GetCategoryData().GetSecondaryLevels();
		}
		float gap = axis.GetTickLabelStyle().GetScaledHeight();
		int pointCount = AxisLabelLayout.MaxPointCount(seriesCollection.GetSeriesList());
		// The points share a full turn, 2π divided by the point count, on a radius of half the
		// plot width; with no points the loop never runs.
		double angleStep = 6.283185307179586 / (double)pointCount;
		double centerX = (double)plotArea.X + (double)plotArea.Width / 2.0;
		double centerY = (double)plotArea.Y + (double)plotArea.Height / 2.0;
		double startAngle = 1.5707963267948966 + angleStep;
		double radius = (double)plotArea.Width / 2.0;
		// interval thins the labels to about 50 per half turn: 4 points give reserved -1 and
		// interval 1, while 120 points give reserved 0 and interval 2, labelling every second
		// point. LabelTexts gets pointCount / interval + 1 slots, at least as many as the loop
		// fills.
		int reserved = pointCount / 2 / 50 - 1;
		int interval = (int)Math.Ceiling((double)(pointCount - reserved) / 2.0 / 50.0);
		int labelIndex = 0;
		axis.InitLabelTexts(pointCount / interval + 1);
		for (int i = 0; i < pointCount; i += interval)
		{
			// startAngle is a quarter turn plus one step, so i = 0 lands at π/2, the top, and
			// later points move clockwise as the angle shrinks; a reversed axis uses startAngle +
			// (i - 1) steps, which also starts at the top but moves counter-clockwise.
			double angle = startAngle - (double)(i + 1) * angleStep;
			double drawAngle = axis.IsReversed() ? (startAngle + (double)(i - 1) * angleStep) : angle;
			string text = string.Empty;
			Color color = labelStyle.GetColor();
			SizeF constraintSize = new SizeF(axis.LabelWidth, axis.LabelHeight);
			// Text and colour come from the source caption at index i when linked, otherwise from
			// the axis format; indices past LabelValues give empty text and Color.Empty.
			if (labelStyle.IsLinkedToSource() && sourceLabels.Count > 0)
			{
				string sourceFormat = string.Empty;
				bool sourceVisible = false;
				sourceFormat = ((i < sourceLabels.Count) ? ((DataPoint)sourceLabels[i]).GetCaption() : string.Empty);
				sourceVisible = ((i < sourceLabels.Count) ? ((DataPoint)sourceLabels[i]).GetVisible() : false);
				text = ((i < axis.LabelValues.Count) ? CellRenderer3.FormatValue(chartArea.GetNumberFormatter(), axis.LabelValues[i], sourceFormat, sourceVisible, chartArea.GetDate1904()) : string.Empty);
				color = ((i < axis.LabelValues.Count) ? CellRenderer3.GetConditionalColor(axis.LabelValues[i], sourceFormat, color, axis) : Color.Empty);
			}
			else
			{
				text = ((i < axis.LabelValues.Count) ? AxisGridPainter.FormatCellText(axis, axis.LabelValues[i]) : string.Empty);
				color = ((i < axis.LabelValues.Count) ? CellRenderer3.GetConditionalColor(axis.LabelValues[i], labelStyle.GetNumberFormat(), color, axis) : Color.Empty);
			}
			axis.LabelTexts[labelIndex] = text;
			Font font = labelStyle.GetFont();
			int rotation = labelStyle.GetRotation();
			Size size = TextLayoutHelper.MeasureTextBoundsF(chartArea.GetCanvas(), text, rotation, font, constraintSize, TextAlignment2.Center, TextAlignment2.Center, labelStyle.GetTextDirection(), chartArea.IsHighQuality());
			// The anchor starts one gap outside the circle and is shifted by a fraction of the
			// label size that depends on the angle; the X shift uses the drawing angle, negated
			// when reversed, and the Y shift the unreversed angle. At the top, degrees is 90: X
			// shifts by half the width, centring the label, and Y grows by the full height, so the
			// box sits just above the circle.
			double offsetX = (radius + (double)gap) * Math.Cos(drawAngle);
			double offsetY = (radius + (double)gap) * Math.Sin(drawAngle);
			double degrees = (double)(axis.IsReversed() ? -1 : 1) * drawAngle / Math.PI * 180.0;
			if (degrees >= -135.0 && degrees <= -45.0)
			{
				offsetX = (float)(offsetX + (degrees + 45.0) * size.Width / 90.0);
			}
			else if (degrees <= -225.0 && degrees >= -270.0)
			{
				offsetX = (float)(offsetX - (degrees + 315.0) * size.Width / 90.0);
			}
			else if (degrees <= 90.0 && degrees >= 45.0)
			{
				offsetX = (float)(offsetX - (degrees - 45.0) * size.Width / 90.0);
			}
			else if (degrees <= -135.0 && degrees >= -225.0)
			{
				offsetX -= size.Width;
			}
			degrees = angle / Math.PI * 180.0;
			if (degrees >= -225.0 && degrees <= -135.0)
			{
				offsetY = (float)(offsetY - (degrees + 135.0) * size.Height / 90.0);
			}
			else if (degrees >= -45.0 && degrees <= 45.0)
			{
				offsetY = (float)(offsetY + (degrees + 45.0) * size.Height / 90.0);
			}
			else if ((degrees <= -225.0 && degrees >= -270.0) || (degrees <= 90.0 && degrees >= 45.0))
			{
				offsetY += size.Height;
			}
			// Offsets are relative to the centre with Y pointing up, so X is added and Y
			// subtracted to get screen coordinates.
			offsetX = centerX + offsetX;
			offsetY = centerY - offsetY;
			Rectangle labelRect = new Rectangle((int)offsetX, (int)offsetY, size.Width, size.Height);
			bool isNumeric = ExportHelper.IsStrictNumber(text);
			ArrayList runs = ExportHelper.SplitTextIntoRuns(text, labelStyle.GetTextOptions(), labelStyle.GetFontSpec(), false);
			// Run-based layout matches DrawCategoryLabels: rotated boxes are swapped about the
			// origin, the canvas is translated and rotated, and the state is restored afterwards;
			// all other cases use DrawRotatedText centred in the measured box.
			if (runs.Count > 0 && (Math.Abs(labelStyle.GetRotation()) == 90 || labelStyle.GetRotation() == 0))
			{
				GraphicsState graphicsState = canvas.Save();
				RectangleF layoutRect = ExportHelper.ToRectangleF(labelRect);
				if (labelStyle.GetRotation() != 0)
				{
					float rectCenterX = layoutRect.X + layoutRect.Width / 2f;
					float rectCenterY = layoutRect.Y + layoutRect.Height / 2f;
					layoutRect = new RectangleF(-layoutRect.Height / 2f, -layoutRect.Width / 2f, layoutRect.Height, layoutRect.Width);
					canvas.TranslateTransform(rectCenterX, rectCenterY);
					canvas.RotateTransform((float)(-labelStyle.GetRotation()));
				}
				ItemList6 styledRuns = new ItemList6();
				ExportHelper.DrawRuns(runs, (ITextStyleCollection)styledRuns, labelStyle.GetFont(), color, (IFlagSet)new CellStyleData());
				TextAlignmentSettings alignmentSettings = new TextAlignmentSettings();
				alignmentSettings.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(TextAlignment2.Center));
				alignmentSettings.VerticalAlignment(TextLayoutHelper.ToStringAlignment(TextAlignment2.Center));
				new TextLayoutEngine3(layoutRect, alignmentSettings, (ITextStyleCollection)styledRuns, labelStyle.GetFont(), isNumeric, true)
				{
					styleSource = ((object)labelStyle.GetFontSpec() as FormattedItem),
					fontUsageSink = chartArea.GetRenderContext().GetFontUsageSink()
				}.Render(canvas, chartArea.IsHighQuality());
				canvas.Restore(graphicsState);
			}
			else
			{
				AxisGridPainter.DrawRotatedText(canvas, labelRect, text, rotation, (object)labelStyle.GetFontSpec() as FormattedItem, font, color, TextAlignment2.Center, TextAlignment2.Center, chartArea.IsHighQuality());
			}
			// labelIndex counts drawn labels, so LabelTexts stays packed even when interval skips
			// points.
			labelIndex++;
		}
	}
}
