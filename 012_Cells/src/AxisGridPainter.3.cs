/*
 * Draws the labels and tick marks along a horizontal chart axis onto a Canvas. DrawCategoryLabels2
 * is the main entry: it hands axes where aaxh() is 2 to DrawBarLabels, lays out one slot per
 * category for the rest, then hands grouped category levels to DrawBarGroups. DrawValueLabels
 * places numeric labels proportionally between the axis minimum and maximum, and positions and
 * renders the view model from axis.bxsb(). The four tick helpers share one decision table that
 * maps the axis tick mode, the isOpposite flag and the crossing axis's aauq flag to a tick drawn
 * before y, after y, both or neither. Every label text is also stored into axis.aaus by slot
 * index.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct AxisGridPainter
{
	/// <summary>
	/// Lays out category labels in equal slots across plotRect.Width. The vertical anchor is picked
	/// from axis.aauu: 1 is below the plot, 2 is above it, and 3 follows crossPosition, on the
	/// upper side when isOpposite. When aauu is 0 the slots are still walked but no label or group
	/// is drawn.
	/// </summary>
	internal static void DrawCategoryLabels2(Canvas canvas, ValueAxis axis, bool isOpposite, float crossPosition, Rectangle plotRect, int categoryCount, bool groupFlag)
	{
		bool isEmptyPlot = false;
		// An empty plot rectangle only matters when labels sit above the plot, where it stops
		// labelTop from collapsing onto the top edge.
		if (ExportHelper.IsEmptyRect(plotRect))
		{
			isEmptyPlot = true;
		}
		if (axis.aaxh() == (AxisKind3)2)
		{
			DrawBarLabels(canvas, axis, isOpposite, crossPosition, plotRect);
			return;
		}
		float labelTop = 0f;
		TextAlignment2 horizontalAlignment = (TextAlignment2)9;
		float offset = 0f;
		// The baseline offset of the text style pushes labels away from the plot edge, but only
		// when labels are drawn at all.
		if (axis.aauu != 0)
		{
			offset += (float)axis.bxrz().GetBaselineOffset();
		}
		float anchorY = 0f;
		if (axis.aauu == 1)
		{
			labelTop = (float)plotRect.Bottom + offset;
			anchorY = (float)plotRect.Bottom + offset;
		}
		else if (axis.aauu == 2)
		{
			horizontalAlignment = (TextAlignment2)0;
			labelTop = (float)plotRect.Y - offset - axis.aaux;
			// With an empty plot, a top position below half a pixel is replaced by a fixed 5 so
			// that the labels stay inside the canvas.
			if (labelTop < 0.5f && isEmptyPlot)
			{
				labelTop = 5f;
			}
			anchorY = (float)plotRect.Y - offset;
		}
		else if (axis.aauu == 3)
		{
			if (isOpposite)
			{
				labelTop = crossPosition - offset - axis.aaux;
				anchorY = crossPosition - offset;
				horizontalAlignment = (TextAlignment2)0;
			}
			else
			{
				labelTop = crossPosition + offset;
				anchorY = crossPosition + offset;
			}
		}
		ChartArea chartArea = axis.bxru();
		chartArea.addj();
		TextStyle3 textStyle = axis.bxrz();
		System.Collections.ArrayList dataPoints;
		System.Collections.ArrayList[] groups;
		// aaxf() chooses which pair of point and group lists from chartArea.addj() supply the
		// source formats and the grouped levels.
		if ((int)axis.aaxf() == 0)
		{
			dataPoints = chartArea.addj().aeyn();
			groups = chartArea.addj().aeyp();
		}
		else
		{
			dataPoints = chartArea.addj().aeyo();
			groups = chartArea.addj().aeyr();
		}
		bool useSourceFormat = false;
		// Source formats from the data points are used when the text style asks for them through
		// cbvg() or when grouped levels exist, and only if there is at least one point.
		if (textStyle.cbvg() && dataPoints.Count > 0)
		{
			useSourceFormat = true;
		}
		if (groups != null && groups.Length != 0 && dataPoints.Count > 0)
		{
			useSourceFormat = true;
		}
		float divisions = 0f;
		int count = categoryCount;
		if (axis.aavg)
		{
			count = (int)axis.aaxw();
		}
		// The slot count sets the divisions. For example, with Width 400 and count 5, aaxb() or
		// addc() gives 5 divisions and a step of 80, otherwise 4 divisions and a step of 100. bxro
		// adds half a division, so 4.5 gives a step of about 88.9. A single category never divides
		// by zero, because 0 is raised to 1.
		if (axis.aaxb() || chartArea.addc())
		{
			divisions = (float)count;
		}
		else
		{
			divisions = (float)(count - 1);
			if (divisions == 0f)
			{
				divisions = 1f;
			}
			if (axis.bxro)
			{
				divisions += 0.5f;
			}
		}
		double step = (double)plotRect.Width / (double)divisions;
		SizeF maxSize = new SizeF(axis.aauy, axis.aaux);
		System.Collections.ArrayList nodeList = null;
		System.Collections.ArrayList boxValues = null;
		System.Collections.ArrayList boxCounts = null;
		Series firstSeries = chartArea.addj().aeyn(0);
		// Chart type 75 maps each slot to the IndexInOwner of a node, so the label value may come
		// from a different position than the slot. Chart type 73 replaces the categories with the
		// distinct values from BuildValueFrequencies, or with one full-width slot when the first
		// series has no text, and it always places labels below the plot.
		if (chartArea.addw() == (ChartType2)75)
		{
			nodeList = firstSeries.knl().aqji();
		}
		else if (chartArea.addw() == (ChartType2)73)
		{
			if (firstSeries.knm().Count == 0 || firstSeries.knm()[0].GetText() == null)
			{
				count = 1;
				step = (double)plotRect.Width;
			}
			else
			{
				BoxPlotDrawer.BuildValueFrequencies(firstSeries, out boxValues, out boxCounts);
				count = boxValues.Count;
				step = (double)plotRect.Width / (double)count;
			}
			labelTop = (float)plotRect.Bottom + offset;
			anchorY = (float)plotRect.Bottom + offset;
		}
		bool wideArea = false;
		// An aspect ratio strictly between 3.6 and 4 with aauy above 160 switches each label box
		// to the full step width and a fixed height of 60, in place of an aauy-wide box centred on
		// the slot.
		float aspectRatio = (float)plotRect.Width / (float)plotRect.Height;
		if (aspectRatio > 3.6f && aspectRatio < 4f && (double)axis.aauy > 160.0)
		{
			wideArea = true;
		}
		int sinceLabel = 0;
		// axis.aawz receives the slot count before the loop writes labels into aaus by slot index.
		axis.aawz(count);
		for (int index = 0; index < count; index++)
		{
			// Trace with step 100, aaxb() and addc() false, and index 0: position is 100 - 50 =
			// 50, left = X - 50 and center = X. Each label is therefore centred on a division
			// line. With aaxb() or addc() true and step 80, left = X and center = X + 40, which is
			// the middle of the first slot. aaxo() mirrors both from the right edge.
			double position = (double)(index + 1) * step;
			if (!axis.aaxb() && !chartArea.addc())
			{
				position -= step / 2.0;
			}
			float left;
			float center;
			if (!axis.aaxo())
			{
				left = (float)(plotRect.X + position - step);
				center = (float)(plotRect.X + position - step / 2.0);
			}
			else
			{
				left = (float)(plotRect.X + plotRect.Width - position);
				center = (float)(plotRect.X + plotRect.Width - position + step / 2.0);
			}
			int itemIndex;
			if (nodeList != null)
			{
				itemIndex = ((ShapeNode3)nodeList[index]).IndexInOwner();
			}
			else
			{
				itemIndex = index;
			}
			// sinceLabel counts slots since the last non-empty label. Off-stride slots are skipped
			// only while it is at most aayd(). For example, with aayd() 2 and empty texts at slots
			// 0 and 2, slot 3 is reached with sinceLabel 4 and is drawn. Slots past the end of
			// aaur are always skipped.
			sinceLabel++;
			if (axis.aauu == 0 || (index % axis.aayd() != 0 && sinceLabel <= axis.aayd()) || index >= axis.aaur.Count)
			{
				continue;
			}
			string label = string.Empty;
			object value;
			// For chart type 73 with text, the label value comes from the box value list built
			// above, and otherwise from the axis value list.
			if (chartArea.addw() == (ChartType2)73 && firstSeries.knm().Count != 0 && firstSeries.knm()[0].GetText() != null)
			{
				value = boxValues[itemIndex];
			}
			else
			{
				value = axis.aaur[itemIndex];
			}
			Color color = textStyle.GetColor();
			// Without source formats the axis's own formatting and the cbvf() format drive the
			// text and colour. With source formats, the data point at itemIndex supplies the
			// format string and date flag, and an empty format is used once index reaches the
			// point count.
			if (!useSourceFormat)
			{
				label = FormatCellText(axis, value);
				color = CellRenderer3.GetConditionalColor(value, textStyle.cbvf(), color, axis);
			}
			else
			{
				string chartFormat = string.Empty;
				chartFormat = ((index < dataPoints.Count) ? ((DataPoint)dataPoints[itemIndex]).bcce() : string.Empty);
				bool isDateTimeFormat = false;
				isDateTimeFormat = index < dataPoints.Count && ((DataPoint)dataPoints[itemIndex]).bccd();
				label = CellRenderer3.FormatValue(chartArea.adex(), value, chartFormat, isDateTimeFormat, chartArea.aded());
				color = CellRenderer3.GetConditionalColor(value, chartFormat, color, axis);
			}
			axis.aaus[index] = label;
			float labelHeight = axis.aaux;
			// The height is measured against the maximum label box, and the box shrinks to the
			// measured height when that is smaller than aaux.
			Size measuredSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, textStyle.cbvi(), textStyle.GetFont(), maxSize, (TextAlignment2)1, (TextAlignment2)1, textStyle.cbvs(), chartArea.rno());
			if (measuredSize.Height < axis.aaux)
			{
				labelHeight = (float)measuredSize.Height;
			}
			RectangleF labelRect;
			if (!wideArea)
			{
				labelRect = new RectangleF((float)(left + step / 2.0 - axis.aauy / 2f), labelTop, axis.aauy, labelHeight);
			}
			else
			{
				labelRect = new RectangleF(left, labelTop, (float)step, 60f);
			}
			bool isNumber = ExportHelper.IsStrictNumber(label);
			ArrayList runs = ExportHelper.SplitTextIntoRuns(label, textStyle.cbvn(), textStyle.cbvd(), false);
			// Text split into runs is drawn by the layout engine, but only at 0 or ±90 degrees.
			// For a rotation, the box is rebuilt with its width and height swapped, centred on the
			// origin, and then translated to the label centre and rotated by the negated angle.
			// The GraphicsState taken from canvas.lpx() is handed back to canvas.lpn afterwards,
			// so the transform does not leak into later labels.
			if (runs.Count > 0 && (Math.Abs(textStyle.cbvi()) == 90 || textStyle.cbvi() == 0))
			{
				GraphicsState savedState = canvas.lpx();
				RectangleF textRect = labelRect;
				if (textStyle.cbvi() != 0)
				{
					float centerX = textRect.X + textRect.Width / 2f;
					float centerY = textRect.Y + textRect.Height / 2f;
					textRect = new RectangleF(-textRect.Height / 2f, -textRect.Width / 2f, textRect.Height, textRect.Width);
					canvas.lpt(centerX, centerY);
					canvas.lpn((float)(-textStyle.cbvi()));
				}
				ItemList6 runStyles = new ItemList6();
				ExportHelper.DrawRuns(runs, runStyles, textStyle.GetFont(), color, new CellStyleData());
				TextAlignmentSettings alignment = new TextAlignmentSettings();
				alignment.HorizontalAlignment(TextLayoutHelper.ToStringAlignment((TextAlignment2)1));
				alignment.VerticalAlignment(TextLayoutHelper.ToStringAlignment((TextAlignment2)1));
				TextLayoutEngine3 engine = new TextLayoutEngine3(textRect, alignment, runStyles, textStyle.GetFont(), isNumber, true);
				engine.styleSource = (object)textStyle.cbvd() as FormattedItem;
				engine.fontUsageSink = chartArea.adfa().bnfe();
				engine.Render(canvas, chartArea.rno());
				canvas.lpn(savedState);
			}
			else if (textStyle.cbvs() != 0)
			{
				Size wrappedSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, textStyle.cbvi(), textStyle.GetFont(), labelRect.Size, (TextAlignment2)1, (TextAlignment2)1, textStyle.cbvs(), chartArea.rno());
				TextLayoutHelper.DrawWrappedText(canvas, label, textStyle.GetFont(), color, center - wrappedSize.Width / 2f, labelTop, (float)wrappedSize.Width, (float)wrappedSize.Height, textStyle.cbvs(), axis.aayc().cbvn());
			}
			else if (textStyle.cbvi() == 0 || textStyle.cbvi() == 90 || textStyle.cbvi() == -90)
			{
				TextAlignment2 labelAlignment = (TextAlignment2)1;
				TextAlignment2 verticalAlignment = (TextAlignment2)1;
				// For ±90 degrees, textSize is the measured rotated box and fitSize is measured
				// with the box dimensions swapped. For image format codes 2 and 71, a zero fitSize
				// falls back to the measured height and the font height.
				if (textStyle.cbvi() == 90 || textStyle.cbvi() == -90)
				{
					Size textSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, textStyle.cbvi(), textStyle.GetFont(), labelRect.Size, labelAlignment, verticalAlignment, textStyle.cbvs(), chartArea.rno());
					SizeF fitSize = ExportHelper.MeasureTextWithBounds(canvas, chartArea.rno(), label, textStyle.GetFont(), new SizeF(labelRect.Height, labelRect.Width));
					if (chartArea.adfa().bneq() == (ImageFormatCode)2 || chartArea.adfa().bneq() == (ImageFormatCode)71)
					{
						if (fitSize.Width == 0f || fitSize.Height == 0f)
						{
							fitSize = new SizeF((float)textSize.Height, (float)textStyle.GetFont().Height);
						}
					}
					RectangleF textRect = new RectangleF((float)(left + step / 2.0 - textSize.Width / 2f), labelTop, (float)textSize.Width, (float)textSize.Height);
					// fitsTwice is true when the rotated width is at least twice the height of the
					// fitted text. It stops the vertical centring shift and the width adjustment
					// below.
					bool fitsTwice = (float)textSize.Width >= fitSize.Height * 2f;
					// Labels above the plot end at anchorY and are then shifted down by half the
					// gap between the rotated height and the fitted width. Other labels are
					// shifted up by that gap unless fitsTwice, and are clamped so that their
					// bottom stays at adcq().akwb() + akvz() - 1.
					if (axis.aauu == 2)
					{
						textRect.Y = anchorY - textSize.Height;
						textRect.Y += (textSize.Height - fitSize.Width) / 2f;
					}
					else
					{
						if (!fitsTwice)
						{
							textRect.Y -= (textSize.Height - fitSize.Width) / 2f;
						}
						if (textRect.Bottom > (float)(chartArea.adcq().akwb() + chartArea.adcq().akvz() - 1))
						{
							textRect.Y = (float)(chartArea.adcq().akwb() + chartArea.adcq().akvz() - 1) - textRect.Height;
						}
					}
					// A box narrower than its own height is widened to the fitted height plus one
					// pixel so that the rotated glyphs are not clipped.
					if (textRect.Width < (float)textSize.Height && !fitsTwice)
					{
						textRect.Width = fitSize.Height + 1f;
					}
					PositionLabel(axis, label, labelRect);
					DrawTextInRectF(canvas, textRect, label, textStyle.cbvi(), textStyle.GetFont(), color, labelAlignment, verticalAlignment);
				}
				else
				{
					// Horizontal labels use horizontalAlignment, which is 9 below the plot and 0
					// above it or on the opposite side, as their vertical alignment.
					verticalAlignment = horizontalAlignment;
					RectangleF textRect = new RectangleF(labelRect.X, labelRect.Y, labelRect.Width, labelRect.Height);
					// When the box is shorter than one font line, the text is measured unbounded
					// at width 10000, with trailing spaces counted. The box is then grown to the
					// rounded-up measured size if it was narrower.
					if (textRect.Height < (float)textStyle.GetFont().Height)
					{
						StringFormat format = new StringFormat(StringFormat.GenericTypographic);
						format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
						SizeF textSize = canvas.lpn(label, textStyle.GetFont(), 10000, format);
						format.Dispose();
						if (textRect.Width < textSize.Width)
						{
							textRect.Width = (float)ExportHelper.CeilingToInt((double)textSize.Width);
							textRect.Height = (float)ExportHelper.CeilingToInt((double)textSize.Height);
						}
					}
					// A per-item size in axis.bxrs overrides the box, but only when both its width
					// and height are positive.
					if (axis.bxrs != null)
					{
						Size fixedSize = axis.bxrs[itemIndex];
						if (fixedSize.Width > 0 && fixedSize.Height > 0)
						{
							textRect.Width = (float)fixedSize.Width;
							textRect.Height = (float)fixedSize.Height;
						}
					}
					PositionLabel(axis, label, textRect);
					float lineRatio = textRect.Height / (float)textStyle.GetFont().Height;
					// A horizontal, roughly single-line label narrower than its slot is widened to
					// the full step and kept centred. For example, width 40 and step 100 move X
					// left by 30 and set the width to 100.
					if (textStyle.cbvi() == 0 && lineRatio < 1.5f && labelAlignment == (TextAlignment2)1 && step > (double)textRect.Width)
					{
						textRect.X -= ((float)step - textRect.Width) / 2f;
						textRect.Width = (float)step;
					}
					FormattedItem formattedItem = (object)textStyle.cbvd() as FormattedItem;
					if (formattedItem != null)
					{
						// CJK text for which FontCatalog2 reports a match with the secondary label
						// is laid out by the engine in a rectangle rounded to the nearest pixel.
						// Otherwise the text is drawn with a font built from the primary label.
						if (TextLayoutEngine3.ContainsCjk(label) && FontCatalog2.awxp().txc(formattedItem.GetSecondaryLabel(), textStyle.GetFont().Style, label))
						{
							TextAlignmentSettings alignment = new TextAlignmentSettings();
							alignment.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(labelAlignment));
							alignment.VerticalAlignment(TextLayoutHelper.ToStringAlignment(verticalAlignment));
							ItemList6 runStyles = new ItemList6();
							runStyles.CreateStyle(label, textStyle.GetFont(), color, new CellStyleData(), (RangeMode)2, formattedItem.GetSecondNumber());
							TextLayoutEngine3 engine = new TextLayoutEngine3(new Rectangle((int)(textRect.X + 0.5), (int)(textRect.Y + 0.5), (int)(textRect.Width + 0.5), (int)(textRect.Height + 0.5)), alignment, runStyles, textStyle.GetFont(), isNumber, true);
							engine.styleSource = formattedItem;
							engine.fontUsageSink = chartArea.adfa().bnfe();
							engine.Render(canvas, chartArea.rno());
						}
						else
						{
							FontHandle fontHandle = new FontHandle(formattedItem.GetPrimaryLabel(), textStyle.GetFont().Size, textStyle.GetFont().Style);
							DrawTextInRectF(canvas, textRect, label, textStyle.cbvi(), fontHandle.ojr(true), color, labelAlignment, verticalAlignment);
						}
					}
					else
					{
						DrawTextInRectF(canvas, textRect, label, textStyle.cbvi(), textStyle.GetFont(), color, labelAlignment, verticalAlignment);
					}
				}
			}
			else if (runs.Count == 0)
			{
				DrawAngledLabel(chartArea.rnj(), axis.bxru(), label, new PointF(center, anchorY), new SizeF(axis.aauy, labelHeight), textStyle.cbvi(), textStyle.GetFont(), color, axis.aawv());
			}
			else
			{
				DrawAngledLabelWithBorder(chartArea.rnj(), axis.bxru(), label, new PointF(center, anchorY), new SizeF(axis.aauy, labelHeight), textStyle.cbvi(), textStyle.GetFont(), color, axis.aawv(), textStyle);
			}
			// Only a non-empty label resets the counter used by the stride test above.
			if (!string.IsNullOrEmpty(label))
			{
				sinceLabel = 0;
			}
		}
		// Grouped category levels are drawn only when groups and points exist and labels are
		// shown.
		if (groups == null || groups.Length == 0 || dataPoints.Count <= 0 || axis.aauu == 0)
		{
			return;
		}
		// The groups are pushed out by one offset per level plus one. For example, two levels with
		// offset 6 give 18.
		float groupOffset = (float)(groups.Length + 1) * offset;
		DataPoint firstPoint = (DataPoint)groups[0][0];
		// The first point of the first group is formatted and measured to get a sample text
		// height. It is used only for labels that follow crossPosition.
		string sampleText = CellRenderer3.FormatValue(chartArea.adex(), firstPoint.bccc(), firstPoint.bcce(), firstPoint.bccd(), chartArea.aded());
		Size sampleSize = TextLayoutHelper.MeasureTextBounds(chartArea.rnj(), sampleText, 0, textStyle.GetFont(), plotRect.Size, (TextAlignment2)1, (TextAlignment2)1, textStyle.cbvs(), chartArea.rno());
		float groupBaseline = 0f;
		bool groupsAbove = true;
		if (axis.aauu == 1)
		{
			labelTop = (float)plotRect.Bottom + groupOffset + axis.aauw;
			groupBaseline = (float)plotRect.Bottom;
			groupsAbove = false;
		}
		else if (axis.aauu == 2)
		{
			labelTop = (float)plotRect.Y - groupOffset - axis.aauw;
			groupBaseline = (float)plotRect.Y;
			groupsAbove = true;
		}
		else if (axis.aauu == 3)
		{
			if (isOpposite)
			{
				labelTop = crossPosition - groupOffset - axis.aauw + (float)sampleSize.Height;
				groupsAbove = true;
			}
			else
			{
				labelTop = crossPosition + groupOffset + axis.aauw - (float)sampleSize.Height;
				groupsAbove = false;
			}
			groupBaseline = crossPosition;
		}
		float startX;
		// Group drawing starts from the left edge, or from the right edge when aaxo() mirrors the
		// axis.
		if (!axis.aaxo())
		{
			startX = (float)plotRect.X;
		}
		else
		{
			startX = (float)plotRect.Right;
		}
		DrawBarGroups(canvas, groups, startX, labelTop, offset, groupsAbove, axis, step, textStyle, horizontalAlignment, groupBaseline, plotRect, groupFlag);
	}

	/// <summary>
	/// Draws one vertical tick at x using the aaxt() mode and the aayt() length. Mode 0 draws both
	/// sides and mode 2 neither. Mode 1 draws before y and mode 3 after y, each swapped when
	/// isOpposite and swapped back when the crossing axis has aauq set.
	/// </summary>
	private static void DrawTickMarks(Canvas canvas, ValueAxis axis, bool isOpposite, float x, float y, Rectangle plotRect)
	{
		ValueAxis crossAxis = SelectAxis(axis);
		bool drawBefore = false;
		bool drawAfter = false;
		switch (axis.aaxt())
		{
		case (TickMode)1:
			drawBefore = true;
			if (isOpposite)
			{
				drawBefore = false;
				drawAfter = true;
			}
			if (crossAxis.aauq)
			{
				if (isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)3:
			drawAfter = true;
			if (isOpposite)
			{
				drawAfter = false;
				drawBefore = true;
			}
			if (crossAxis.aauq)
			{
				if (!isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)0:
			drawBefore = true;
			drawAfter = true;
			break;
		case (TickMode)2:
			break;
		}
		if (drawBefore)
		{
			// A tick before y runs from y minus the length up to y, and a tick after y runs from y
			// down to y plus the length.
			axis.bxrv().cbll(x, y - axis.aayt(), x, y);
		}
		if (drawAfter)
		{
			axis.bxrv().cbll(x, y, x, y + axis.aayt());
		}
	}

	/// <summary>
	/// Same decision table as DrawTickMarks, but driven by the aaxx() mode and drawn with the
	/// aayu() length.
	/// </summary>
	private static void DrawTickMarksAlt(Canvas canvas, ValueAxis axis, bool isOpposite, float x, float y, Rectangle plotRect)
	{
		ValueAxis crossAxis = SelectAxis(axis);
		bool drawBefore = false;
		bool drawAfter = false;
		switch (axis.aaxx())
		{
		case (TickMode)1:
			drawBefore = true;
			if (isOpposite)
			{
				drawBefore = false;
				drawAfter = true;
			}
			if (crossAxis.aauq)
			{
				if (isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)3:
			drawAfter = true;
			if (isOpposite)
			{
				drawAfter = false;
				drawBefore = true;
			}
			if (crossAxis.aauq)
			{
				if (!isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)0:
			drawBefore = true;
			drawAfter = true;
			break;
		case (TickMode)2:
			break;
		}
		if (drawBefore)
		{
			axis.bxrv().cbll(x, y - axis.aayu(), x, y);
		}
		if (drawAfter)
		{
			axis.bxrv().cbll(x, y, x, y + axis.aayu());
		}
	}

	/// <summary>
	/// Draws labels for axes where aaxh() is 2. Each aaur value is converted to an int and
	/// positioned by its DiffUnits distance from the axis minimum in the aaxg() unit, rather than
	/// by its list index.
	/// </summary>
	private static void DrawBarLabels(Canvas canvas, ValueAxis axis, bool isOpposite, float crossPosition, Rectangle plotRect)
	{
		System.Collections.ArrayList labels = axis.aaur;
		ChartArea chartArea = axis.bxru();
		float labelTop = 0f;
		// The base offset is the scaled height of the text style, plus the aayu() tick length when
		// labels are shown.
		float offset = axis.bxrz().GetScaledHeight();
		TextAlignment2 horizontalAlignment = (TextAlignment2)1;
		TextAlignment2 verticalAlignment = (TextAlignment2)1;
		if (axis.aauu != 0)
		{
			offset += axis.aayu();
		}
		float anchorY = 0f;
		if (axis.aauu == 1)
		{
			labelTop = (float)plotRect.Bottom + offset;
			anchorY = (float)plotRect.Bottom + offset;
		}
		else if (axis.aauu == 2)
		{
			labelTop = (float)plotRect.Y - offset - axis.aaux;
			anchorY = (float)plotRect.Y - offset;
		}
		else if (axis.aauu == 3)
		{
			if (isOpposite)
			{
				labelTop = crossPosition - offset - axis.aaux;
				anchorY = crossPosition - offset;
			}
			else
			{
				labelTop = crossPosition + offset;
				anchorY = crossPosition + offset;
			}
		}
		TextStyle3 textStyle = axis.bxrz();
		System.Collections.ArrayList dataPoints;
		System.Collections.ArrayList[] groups;
		if ((int)axis.aaxf() == 0)
		{
			dataPoints = chartArea.addj().aeyn();
			groups = chartArea.addj().aeyp();
		}
		else
		{
			dataPoints = chartArea.addj().aeyo();
			groups = chartArea.addj().aeyr();
		}
		bool useSourceFormat = false;
		if (textStyle.cbvg() && dataPoints.Count > 0)
		{
			useSourceFormat = true;
		}
		if (groups != null && groups.Length != 0 && dataPoints.Count > 0)
		{
			useSourceFormat = true;
		}
		float divisions = 0f;
		int maxUnit = (int)axis.aaxw();
		int minUnit = (int)axis.aaya();
		DateUnit dateUnit = axis.aaxg();
		// The divisions come from the DiffUnits span between maximum and minimum, plus one when
		// chartArea.adcl().aaxb() or addc() is set. A span of zero is raised to one, and bxro adds
		// half a division.
		if (chartArea.adcl().aaxb() || chartArea.addc())
		{
			divisions = (float)(DiffUnits(dateUnit, maxUnit, minUnit, axis.bxru().aded()) + 1);
		}
		else
		{
			divisions = (float)DiffUnits(dateUnit, maxUnit, minUnit, axis.bxru().aded());
			if (divisions == 0f)
			{
				divisions = 1f;
			}
			if (axis.bxro)
			{
				divisions += 0.5f;
			}
		}
		double step = (double)plotRect.Width / (double)divisions;
		float left = 0f;
		float anchorX = 0f;
		SizeF maxSize = new SizeF(axis.aauv, axis.aaux);
		axis.aawz(labels.Count);
		for (int i = 0; i < labels.Count; i++)
		{
			int value = Convert.ToInt32(axis.aaur[i]);
			int unitIndex = DiffUnits(dateUnit, value, minUnit, axis.bxru().aded());
			// For example, with step 20 and a value 3 units past the minimum, the position is 60,
			// or 70 when shifted half a step onto the slot centre.
			float position = (float)(step * (double)unitIndex);
			if (axis.aaxb() || chartArea.addc())
			{
				position += (float)(step / 2.0);
			}
			if (axis.aaxo())
			{
				left = plotRect.X + plotRect.Width - position;
				anchorX = left;
			}
			else
			{
				left = plotRect.X + position;
				anchorX = left;
			}
			if (axis.aauu == 0)
			{
				continue;
			}
			// Only every aayd()-th entry is labelled, counted by list index.
			if (i % axis.aayd() == 0)
			{
				string label = string.Empty;
				Color color = textStyle.GetColor();
				if (!useSourceFormat)
				{
					label = FormatCellText(axis, axis.aaur[i]);
					color = CellRenderer3.GetConditionalColor(axis.aaur[i], textStyle.cbvf(), color, axis);
				}
				else
				{
					// With source formats, every label uses the format and date flag of the first
					// data point.
					string chartFormat = string.Empty;
					bool isDateTimeFormat = false;
					chartFormat = ((DataPoint)dataPoints[0]).bcce();
					isDateTimeFormat = ((DataPoint)dataPoints[0]).bccd();
					label = CellRenderer3.FormatValue(chartArea.adex(), axis.aaur[i], chartFormat, isDateTimeFormat, chartArea.aded());
					color = CellRenderer3.GetConditionalColor(axis.aaur[i], chartFormat, color, axis);
				}
				float labelHeight = axis.aaux;
				// At 0 degrees the box is centred on left with width aauv. At ±90 degrees the
				// height becomes the larger of the plain and rotated measurements when the rotated
				// one is below aaux. Other angles go to DrawAngledLabel.
				if (textStyle.cbvi() == 0)
				{
					Size textSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, textStyle.cbvi(), textStyle.GetFont(), maxSize, (TextAlignment2)1, (TextAlignment2)1, textStyle.cbvs(), chartArea.rno());
					if (textSize.Height < axis.aaux)
					{
						labelHeight = (float)textSize.Height;
					}
					RectangleF labelRect = new RectangleF(left - axis.aauv / 2f, labelTop, axis.aauv, labelHeight);
					PositionLabel(axis, label, labelRect);
					DrawTextInRect(canvas, Rectangle.Round(labelRect), label, textStyle.cbvi(), textStyle.GetFont(), color, horizontalAlignment, verticalAlignment);
				}
				else if (textStyle.cbvi() == 90 || textStyle.cbvi() == -90)
				{
					Size textSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, textStyle.cbvi(), textStyle.GetFont(), maxSize, (TextAlignment2)1, (TextAlignment2)1, textStyle.cbvs(), chartArea.rno());
					Size rotatedSize = TextLayoutHelper.MeasureRotatedTextSizeF(canvas, label, textStyle.cbvi(), textStyle.GetFont(), maxSize, (TextAlignment2)1, (TextAlignment2)1, chartArea.rno());
					if (rotatedSize.Height < axis.aaux)
					{
						labelHeight = ((rotatedSize.Height > textSize.Height) ? rotatedSize.Height : textSize.Height);
					}
					RectangleF labelRect = new RectangleF(left - axis.aauv / 2f, labelTop, axis.aauv, labelHeight);
					PositionLabel(axis, label, labelRect);
					DrawTextInRectF(canvas, labelRect, label, textStyle.cbvi(), textStyle.GetFont(), color, horizontalAlignment, verticalAlignment);
				}
				else
				{
					DrawAngledLabel(canvas, axis.bxru(), label, new PointF(anchorX, anchorY), new SizeF(axis.aauv, labelHeight), textStyle.cbvi(), textStyle.GetFont(), color, axis.aawv());
				}
				axis.aaus[i] = label;
			}
		}
	}

	/// <summary>
	/// Draws numeric labels at positions proportional to their value, and positions the view model
	/// from axis.bxsb() beside the label band before rendering it last. Returns at once for an
	/// empty plot rectangle.
	/// </summary>
	internal static void DrawValueLabels(Canvas canvas, ValueAxis axis, bool isOpposite, float crossPosition, Rectangle plotRect, Series series)
	{
		if (ExportHelper.IsEmptyRect(plotRect))
		{
			return;
		}
		series.kpb();
		ChartArea chartArea = axis.bxru();
		TextStyle3 textStyle = axis.bxrz();
		ShapeNode3 firstNode = series.knl().aqjd(0);
		// The first node of the series supplies the number format and the date flag. Without a
		// node, the format is empty and the date flag defaults to true.
		string numberFormat = firstNode != null ? firstNode.GetLabel() : string.Empty;
		bool isDateFormat = firstNode != null ? firstNode.GetIsChecked() : true;
		bool useSourceFormat = false;
		if (textStyle.cbvg() && firstNode != null)
		{
			useSourceFormat = true;
		}
		WorksheetViewModel viewModel = axis.bxsb();
		float labelTop = 0f;
		// Labels start two tick lengths (2 × aayt()) beyond the edge, and the label box height is
		// reduced by the same amount.
		float tickSpace = 2f * axis.aayt();
		float halfWidth = axis.aauv / 2f;
		if (axis.aauu == 1)
		{
			labelTop = (float)plotRect.Bottom;
			labelTop += tickSpace;
			// Below the plot, the view's auwq rectangle sits under the label band. Above the plot,
			// it sits akvz() above the labels. Its right edge is always aligned with
			// plotRect.Right.
			viewModel.GetView().auwq.Y = (int)(labelTop + axis.aauw);
		}
		else if (axis.aauu == 2)
		{
			labelTop = (float)plotRect.Y - axis.aauw;
			viewModel.GetView().auwq.Y = (int)labelTop - viewModel.GetView().akvz();
		}
		else if (axis.aauu == 3)
		{
			if (isOpposite)
			{
				labelTop = crossPosition - axis.aauw;
				viewModel.GetView().auwq.Y = (int)labelTop - viewModel.GetView().akvz();
			}
			else
			{
				labelTop = crossPosition;
				labelTop += tickSpace;
				viewModel.GetView().auwq.Y = (int)(labelTop + axis.aauw);
			}
		}
		viewModel.GetView().auwq.X = plotRect.Right - viewModel.GetView().auwq.Width;
		System.Collections.ArrayList values = axis.aaur;
		// When aaxl() is set, the bounds and the major unit pass through aaxq, and each label
		// value is mapped back with aaxp.
		double maxValue = (axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw());
		double minValue = (axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya());
		double majorUnit = (axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu());
		int significantDecimals = ExportHelper.CountSignificantDecimals(majorUnit);
		if (!axis.aaxo())
		{
			axis.aawz(values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				double current = Convert.ToDouble(values[i]);
				// Each value is compared with a neighbour and skipped unless DoubleComparer.olc
				// accepts the gap against the major unit rounded by ExportHelper.MaxDecimalPlaces
				// for the pair.
				if (i - 1 > 0)
				{
					int places = ExportHelper.MaxDecimalPlaces(current, (double)values[i - 1]);
					if (!DoubleComparer.olc(Math.Abs(ExportHelper.SubtractPrecise(current, (double)values[i - 1])), ExportHelper.RoundToSignificant(majorUnit, places)))
					{
						continue;
					}
				}
				else if (i + 1 < values.Count)
				{
					int places = ExportHelper.MaxDecimalPlaces(current, (double)values[i + 1]);
					double difference = Math.Abs(ExportHelper.SubtractPrecise(current, (double)values[i + 1]));
					double threshold = ExportHelper.RoundToSignificant(majorUnit, places);
					if (!DoubleComparer.olc(difference, threshold))
					{
						continue;
					}
				}
				// For example, with a minimum of 0, a maximum of 100, a width of 400 and a value
				// of 25, x = X + 100. The mirrored branch uses max - value instead, which gives X
				// + 300.
				float x = (float)(plotRect.X + (current - minValue) / (maxValue - minValue) * (double)plotRect.Width);
				if (axis.aauu != 0)
				{
					// Rounding to the major unit's significant decimals is skipped when the count
					// reaches 15.
					if (significantDecimals < 15)
					{
						current = ExportHelper.RoundToSignificant(current, significantDecimals);
					}
					double value = ((!axis.aaxl()) ? current : axis.aaxp(current));
					// aays() swaps the format for a pooled string. Otherwise, a value that did not
					// pass through aaxq is scaled by 10 to the power GetNumericValue(), so 3
					// multiplies it by 1000.
					if (axis.aays())
					{
						numberFormat = StringPool.Lookup(-187824775);
					}
					else
					{
						value = axis.aaxl() ? value : (value * Math.Pow(10.0, axis.bxsb().GetNumericValue()));
					}
					string labelText = string.Empty;
					Color color = textStyle.GetColor();
					if (useSourceFormat)
					{
						labelText = CellRenderer3.FormatValue(chartArea.adex(), value, numberFormat, isDateFormat, chartArea.aded());
						color = CellRenderer3.GetConditionalColor(value, numberFormat, color, axis);
					}
					else
					{
						labelText = FormatCellText(axis, value);
						color = CellRenderer3.GetConditionalColor(value, textStyle.cbvf(), color, axis);
					}
					RectangleF rect = new RectangleF(x - halfWidth, labelTop, axis.aauv, axis.aauw - tickSpace);
					PositionLabel(axis, labelText, rect);
					DrawRotatedText(canvas, Rectangle.Round(rect), labelText, textStyle.cbvi(), (object)textStyle.cbvd() as FormattedItem, textStyle.GetFont(), color, (TextAlignment2)1, (TextAlignment2)1, chartArea.rno());
					axis.aaus[i] = labelText;
				}
			}
		}
		else
		{
			axis.aawz(values.Count);
			// The mirrored axis walks the values from last to first, so the labels are emitted
			// left to right, and it applies the same neighbour test.
			for (int index = values.Count - 1; index >= 0; index--)
			{
				double current = Convert.ToDouble(values[index]);
				if (index - 1 > 0)
				{
					int places = ExportHelper.MaxDecimalPlaces(current, (double)values[index - 1]);
					if (!DoubleComparer.olc(Math.Abs(ExportHelper.SubtractPrecise(current, (double)values[index - 1])), ExportHelper.RoundToSignificant(majorUnit, places)))
					{
						continue;
					}
				}
				else if (index + 1 < values.Count)
				{
					int places = ExportHelper.MaxDecimalPlaces(current, (double)values[index + 1]);
					if (!DoubleComparer.olc(Math.Abs(ExportHelper.SubtractPrecise(current, (double)values[index + 1])), ExportHelper.RoundToSignificant(majorUnit, places)))
					{
						continue;
					}
				}
				float x = (float)(plotRect.X + (maxValue - current) / (maxValue - minValue) * (double)plotRect.Width);
				if (axis.aauu != 0)
				{
					if (significantDecimals < 15)
					{
						current = ExportHelper.RoundToSignificant(current, significantDecimals);
					}
					double value = ((!axis.aaxl()) ? current : axis.aaxp(current));
					if (axis.aays())
					{
						numberFormat = StringPool.Lookup(-187824775);
					}
					else
					{
						value = axis.aaxl() ? value : (value * Math.Pow(10.0, axis.bxsb().GetNumericValue()));
					}
					string labelText = string.Empty;
					Color color = textStyle.GetColor();
					if (useSourceFormat)
					{
						labelText = CellRenderer3.FormatValue(chartArea.adex(), value, numberFormat, isDateFormat, chartArea.aded());
						color = CellRenderer3.GetConditionalColor(value, numberFormat, color, axis);
					}
					else
					{
						labelText = FormatCellText(axis, value);
						color = CellRenderer3.GetConditionalColor(value, textStyle.cbvf(), color, axis);
					}
					RectangleF rect = new RectangleF(x - halfWidth, labelTop, axis.aauv, axis.aauw - tickSpace);
					PositionLabel(axis, labelText, rect);
					DrawRotatedText(canvas, Rectangle.Round(rect), labelText, textStyle.cbvi(), (object)textStyle.cbvd() as FormattedItem, textStyle.GetFont(), color, (TextAlignment2)1, (TextAlignment2)1, chartArea.rno());
					axis.aaus[index] = labelText;
				}
			}
		}
		viewModel.Render();
	}

	/// <summary>
	/// Draws evenly spaced ticks with the aaxx() mode, stepping by aaxy() mapped to pixels. For
	/// example, an aaxy() of 20 over a range of 0 to 100 and 400 pixels gives a step of 80. aaxo()
	/// starts at end and steps backwards.
	/// </summary>
	private static void DrawTickSeries(Canvas canvas, ValueAxis axis, bool isOpposite, float y, float start, float end, Rectangle plotRect)
	{
		if (axis.aaxx() == (TickMode)2)
		{
			return;
		}
		ValueAxis crossAxis = SelectAxis(axis);
		bool drawBefore = false;
		bool drawAfter = false;
		switch (axis.aaxx())
		{
		case (TickMode)1:
			drawBefore = true;
			if (isOpposite)
			{
				drawBefore = false;
				drawAfter = true;
			}
			if (crossAxis.aauq)
			{
				if (isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)3:
			drawAfter = true;
			if (isOpposite)
			{
				drawAfter = false;
				drawBefore = true;
			}
			if (crossAxis.aauq)
			{
				if (!isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)0:
			drawBefore = true;
			drawAfter = true;
			break;
		case (TickMode)2:
			break;
		}
		double maxValue = (axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw());
		double minValue = (axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya());
		float step = (float)((axis.aaxl() ? axis.aaxq(axis.aaxy()) : axis.aaxy()) / (maxValue - minValue) * (double)(end - start));
		float first;
		if (axis.aaxo())
		{
			first = end;
			step = -step;
		}
		else
		{
			first = start;
		}
		float position = first;
		// The do-while always draws the first tick, then continues while the position stays within
		// start and end.
		do
		{
			if (drawBefore)
			{
				axis.bxrv().cbll(position, y, position, y - axis.aayu());
			}
			if (drawAfter)
			{
				axis.bxrv().cbll(position, y, position, y + axis.aayu());
			}
			position += step;
		}
		while (start <= position && position <= end);
	}

	/// <summary>
	/// Draws ticks between major values, using aaxp to map maxValue and minValue to low and high,
	/// and aaxm() to divide high into equal steps. Ticks are drawn only for step multiples above
	/// low + 0.4 steps and below high - 0.5 steps. Each tick is mapped to pixels through aaxq
	/// relative to aayp() and aayo().
	/// </summary>
	private static void DrawGridTicks(Canvas canvas, ValueAxis axis, bool isOpposite, float y, float start, float end, double maxValue, double minValue)
	{
		if (axis.aaxx() == (TickMode)2)
		{
			return;
		}
		ValueAxis crossAxis = SelectAxis(axis);
		bool drawBefore = false;
		bool drawAfter = false;
		switch (axis.aaxx())
		{
		case (TickMode)1:
			drawBefore = true;
			if (isOpposite)
			{
				drawBefore = false;
				drawAfter = true;
			}
			if (crossAxis.aauq)
			{
				if (isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)3:
			drawAfter = true;
			if (isOpposite)
			{
				drawAfter = false;
				drawBefore = true;
			}
			if (crossAxis.aauq)
			{
				if (!isOpposite)
				{
					drawBefore = true;
					drawAfter = false;
					break;
				}
				drawBefore = false;
				drawAfter = true;
			}
			break;
		case (TickMode)0:
			drawBefore = true;
			drawAfter = true;
			break;
		case (TickMode)2:
			break;
		}
		double low = axis.aaxp(minValue);
		double high = axis.aaxp(maxValue);
		double step = high / axis.aaxm();
		// ratio is the integer quotient high / low. For example, with high 100, aaxm() 10 and low
		// 1, the step is 10 and ticks fall at 10 to 90, and ratio 100 draws all of them. On the
		// forward path, a ratio below 9 draws only every third tick that passes the range test.
		int ratio = (int)(high / low);
		double tick = step;
		int tickCount = 0;
		if (!axis.aaxo())
		{
			while (tick < high - step * 0.5)
			{
				if (tick > low + step * 0.4)
				{
					double distance = (axis.aaxq(tick) - axis.aayp()) * (double)(end - start) / (axis.aayo() - axis.aayp());
					float x = (float)(start + distance);
					tickCount++;
					if (ratio < 9)
					{
						if (tickCount % 3 == 0)
						{
							if (drawBefore)
							{
								axis.bxrv().cbll(x, y, x, y - axis.aayu());
							}
							if (drawAfter)
							{
								axis.bxrv().cbll(x, y, x, y + axis.aayu());
							}
						}
					}
					else
					{
						if (drawBefore)
						{
							axis.bxrv().cbll(x, y, x, y - axis.aayu());
						}
						if (drawAfter)
						{
							axis.bxrv().cbll(x, y, x, y + axis.aayu());
						}
					}
				}
				tick += step;
			}
			return;
		}
		// The mirrored path measures the same distances back from end and draws every tick that
		// passes the range test.
		while (tick < high - step * 0.5)
		{
			if (tick > low + step * 0.4)
			{
				double distance = (axis.aaxq(tick) - axis.aayp()) * (double)(end - start) / (axis.aayo() - axis.aayp());
				float x = (float)(end - distance);
				if (drawBefore)
				{
					axis.bxrv().cbll(x, y, x, y - axis.aayu());
				}
				if (drawAfter)
				{
					axis.bxrv().cbll(x, y, x, y + axis.aayu());
				}
			}
			tick += step;
		}
	}
}
