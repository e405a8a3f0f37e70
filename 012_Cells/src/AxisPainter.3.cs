/*
 * Paints chart axes onto a Canvas: vertical category axes with evenly spaced or date-based ticks,
 * horizontal value axes labelled at major-unit steps, and labels placed around a circle for radial
 * charts. Each entry point first works out a label column or row from the axis's aauu setting and
 * the style gap. It then walks the axis values in aaur, formats each label, writes the text back
 * into aaus after calling aawz with the label count, and draws text, tick lines and border marks
 * through shared helpers. On vertical axes, multi-level group headers are drawn last by
 * DrawAxisLabels, which sizes each group band from CountLeafItems.
 */
using System;
using System.Drawing;
using System.Collections;

internal partial struct AxisPainter
{
	/// <summary>
	/// Draws a vertical category axis. An empty bounds rectangle returns at once, and TimeScale
	/// axes are handed to DrawCategoryAxis. Otherwise bounds.Height is split into equal steps and
	/// each category gets a label and tick, counted from the top when aaxo is true or from the
	/// bottom otherwise. Multi-level group labels follow when the context supplies levels.
	/// </summary>
	internal static void DrawAxis(Canvas canvas, Axis2 axis, bool opposite, float position, Rectangle bounds, int categoryCount)
	{
		if (ExportHelper.IsEmptyRect(bounds))
		{
			return;
		}
		if (axis.aaxh() == AxisKind3.TimeScale)
		{
			AxisPainter.DrawCategoryAxis(canvas, axis, opposite, position, bounds);
			return;
		}
		// The axis line is a vertical stroke at x = position spanning the full height of bounds.
		ShapeDrawing2.FillRegion(canvas, position, (float)bounds.Y, position, (float)bounds.Bottom, axis.bnul());
		ChartContext context = axis.bnuk();
		float labelX = 0f;
		float titleX = 0f;
		// Gap between the bounds edge (or position) and the label text: aayt plus aayu plus the
		// style's oml value.
		float offset = axis.aayt() + axis.aayu() + axis.bnup().oml();
		float halfHeight = axis.aauw / 2f;
		TextAlignment2 alignment = TextAlignment2.Right;
		float extent = 0f;
		// extent is the label size along the axis: aauw for unrotated text, aauv for text turned
		// by ±90 degrees; any other rotation leaves 0, so it never switches to centred alignment.
		if (axis.bnup().cbvi() == 0)
		{
			extent = axis.aauw;
		}
		else if (Math.Abs(axis.bnup().cbvi()) == 90)
		{
			extent = axis.aauv;
		}
		// Labels taller than 1.5 times the font height are centred instead of right-aligned; the
		// aauu == 2 and opposite branches below still replace this with Left.
		if (extent > axis.bnup().omi().Height * 1.5f)
		{
			alignment = TextAlignment2.Center;
		}
		// For aauu 1, labels end offset pixels left of bounds.X; for 2, they start offset pixels
		// right of bounds.Right; for 3, they follow the axis line at position, on its right when
		// opposite is set. Any other value leaves labelX and titleX at 0.
		if (axis.aauu == 1)
		{
			labelX = bounds.X - axis.aauy - offset;
			titleX = bounds.X - offset;
		}
		else if (axis.aauu == 2)
		{
			labelX = bounds.Right + offset;
			titleX = bounds.Right + offset;
			alignment = TextAlignment2.Left;
		}
		else if (axis.aauu == 3)
		{
			if (opposite)
			{
				labelX = position + offset;
				titleX = position + offset;
				alignment = TextAlignment2.Left;
			}
			else
			{
				labelX = position - offset - axis.aauy;
				titleX = position - offset;
			}
		}
		int divisions;
		// Categories either fill centred slots (categoryCount divisions) or sit on the boundaries
		// (categoryCount - 1 divisions). For example, 5 categories over 200 pixels give a step of
		// 40 in the first case and 50 in the second; a single boundary category is forced to one
		// division so the step stays finite.
		if (axis.aaxb() || context.addc())
		{
			divisions = categoryCount;
		}
		else
		{
			divisions = categoryCount - 1;
			if (divisions == 0)
			{
				divisions = 1;
			}
		}
		double step = (double)bounds.Height / (double)divisions;
		LabelStyle2 style = axis.bnup();
		ArrayList items;
		ArrayList[] levels;
		// aaxf selects which item list and level array of the context's axnq data feed the labels:
		// 0 uses azfl/azfn, and any other value uses azfm/azfp.
		if ((int)axis.aaxf() == 0)
		{
			items = context.axnq().azfl();
			levels = context.axnq().azfn();
		}
		else
		{
			items = context.axnq().azfm();
			levels = context.axnq().azfp();
		}
		bool useItems = false;
		// Item captions replace plain formatted values only when the style's cbvg flag is set and
		// the item list is non-empty.
		if (style.cbvg() && items.Count > 0)
		{
			useItems = true;
		}
		axis.aawz(categoryCount);
		for (int index = 0; index < categoryCount; index++)
		{
			// center is measured from the axis start. For centred slots it moves half a step: with
			// step 40, category 0 gets center 60, and its label sits at 60 - 40 = 20, the middle
			// of the first slot.
			double center = (index + 1) * step;
			if (axis.aaxb() || axis.bnuk().addc())
			{
				center += step / 2d;
			}
			float tickY;
			float labelY;
			float titleY;
			// When aaxo is true the axis runs down from bounds.Y; otherwise every coordinate is
			// mirrored up from the bottom edge.
			if (axis.aaxo())
			{
				tickY = (float)(bounds.Y + (index + 1) * step);
				labelY = (float)(bounds.Y + center - step);
				titleY = (float)(bounds.Y + center - step);
			}
			else
			{
				tickY = (float)(bounds.Y + bounds.Height - (index + 1) * step);
				labelY = (float)(bounds.Y + bounds.Height - center + step);
				titleY = (float)(bounds.Y + bounds.Height - center + step);
			}
			// A label is drawn only when aauu is non-zero, the index falls on the aayd interval
			// and aaur still holds a value for it; an aayd of 2 labels categories 0, 2, 4 and so
			// on.
			if (axis.aauu != 0 && index % axis.aayd() == 0 && index < axis.aaur.Count)
			{
				string text = string.Empty;
				Color color = style.omk();
				if (!useItems)
				{
					text = AxisPainter.FormatLabelText(axis, axis.aaur[index]);
					color = CellRenderer.ApplyNegativeColor(axis.aaur[index], style.cbvf(), color);
				}
				else
				{
					// Indices past the end of the item list get an empty caption and a false
					// visible flag.
					string caption = (index < items.Count) ? ((StyleNode)items[index]).GetCaption() : string.Empty;
					bool visible = index < items.Count && ((StyleNode)items[index]).GetVisible();
					text = CellRenderer.FormatValue(axis.bnuk().adex(), axis.aaur[index], caption, visible, context.aded());
					color = CellRenderer.ApplyNegativeColor(axis.aaur[index], caption, color);
				}
				axis.aaus[index] = text;
				// The label box is vertically centred on labelY using half of aauw.
				RectangleF labelBounds = new RectangleF(labelX, labelY - halfHeight, axis.aauy, axis.aaux);
				// Horizontal and ±90-degree labels are drawn into the computed box; any other
				// angle is drawn around the point (titleX, titleY) by DrawAxisTitle.
				if (style.cbvi() == 0 || style.cbvi() == 90 || style.cbvi() == -90)
				{
					AxisPainter.DrawRotatedText(canvas, Rectangle.Round(labelBounds), text, style.cbvi(), style.omi(), color, alignment, TextAlignment2.Center);
				}
				else
				{
					AxisPainter.DrawAxisTitle(canvas, text, new PointF(titleX, titleY), new SizeF(axis.aauv, axis.aauw), style.cbvi(), style.omi(), color, axis.aawv());
				}
			}
			// The start edge gets its own tick line and border mark before the first category,
			// since the branch below only draws at the end of every aayf-th step.
			if (index == 0)
			{
				float start;
				if (axis.aaxo())
				{
					start = bounds.Y;
				}
				else
				{
					start = bounds.Bottom;
				}
				if (start >= bounds.Y && start <= bounds.Y + bounds.Height)
				{
					AxisPainter.DrawAxisLine(canvas, axis, opposite, position, start);
				}
				// Border marks sit half of aayf steps inward from the tick, mid-way through the
				// tick interval; with aayf 1 and step 40 that is 20 pixels. Marks that fall
				// outside bounds are skipped.
				float border = start;
				if (!axis.aaxo())
				{
					border += (float)(step * axis.aayf() / 2d);
				}
				else
				{
					border -= (float)(step * axis.aayf() / 2d);
				}
				if (border >= bounds.Y && border <= bounds.Y + bounds.Height)
				{
					AxisPainter.DrawAxisBorders(canvas, axis, opposite, position, border, bounds);
				}
			}
			// Tick lines fall after every aayf categories: with aayf 2 they are drawn at the end
			// of categories 1, 3, 5.
			if ((index + 1) % axis.aayf() == 0)
			{
				if (tickY >= bounds.Y && tickY <= bounds.Y + bounds.Height)
				{
					AxisPainter.DrawAxisLine(canvas, axis, opposite, position, tickY);
				}
				float border = tickY;
				if (!axis.aaxo())
				{
					border += (float)(step * axis.aayf() / 2d);
				}
				else
				{
					border -= (float)(step * axis.aayf() / 2d);
				}
				if (border >= bounds.Y && border <= bounds.Y + bounds.Height)
				{
					AxisPainter.DrawAxisBorders(canvas, axis, opposite, position, border, bounds);
				}
			}
		}
		// Group labels are drawn only when levels exist, items are present and aauu is non-zero.
		if (levels != null && levels.Length != 0 && items.Count > 0 && axis.aauu != 0)
		{
			// Group columns start beyond the single-level labels by offset times (levels + 1);
			// alignStart tells DrawAxisLabels whether columns grow rightward from labelX or
			// leftward.
			float levelOffset = offset * (levels.Length + 1);
			bool alignStart = false;
			float lineStart = bounds.X;
			if (axis.aauu == 1)
			{
				labelX = bounds.X - axis.aauv - levelOffset;
				alignStart = true;
				lineStart = bounds.X;
			}
			else if (axis.aauu == 2)
			{
				labelX = bounds.Right + levelOffset + axis.aauv;
				alignStart = false;
				lineStart = bounds.Right;
			}
			else if (axis.aauu == 3)
			{
				if (opposite)
				{
					labelX = position + levelOffset + axis.aauv;
					alignStart = false;
				}
				else
				{
					labelX = position - levelOffset - axis.aauv;
					alignStart = true;
				}
				lineStart = position;
			}
			float top;
			// The group walk starts from the same edge the categories started from.
			if (!axis.aaxo())
			{
				top = bounds.Bottom;
			}
			else
			{
				top = bounds.Y;
			}
			AxisPainter.DrawAxisLabels(canvas, levels, alignStart, axis, style, step, bounds, offset, lineStart, labelX, top);
		}
	}

	/// <summary>
	/// Draws one column per level of group headers. Within a level, each node's band is its leaf
	/// count times unitHeight. Its text is measured, drawn rotated 90 degrees in the middle of the
	/// band, and a separator is drawn at the band's start edge. After each level a closing
	/// separator is drawn, y returns to the start, and x moves by the width of the last text
	/// measured in that level plus gap.
	/// </summary>
	private static void DrawAxisLabels(Canvas canvas, ArrayList[] levels, bool alignStart, Axis2 axis, LabelStyle2 style, double unitHeight, Rectangle bounds, float gap, float lineStart, float x, float y)
	{
		ChartContext context = axis.bnuk();
		float startY = y;
		for (int level = 0; level < levels.Length; level++)
		{
			Size size = new Size(0, 0);
			IList nodes = levels[level];
			for (int i = 0; i < nodes.Count; i++)
			{
				StyleNode node = (StyleNode)nodes[i];
				// A node covering 3 leaves with unitHeight 40 gets a 120-pixel band.
				float height = (float)(AxisPainter.CountLeafItems(node) * unitHeight);
				string text = CellRenderer.FormatValue(axis.bnuk().adex(), node.GetValue(), node.GetCaption(), node.GetVisible(), context.aded());
				size = TextMeasurer3.MeasureWrapped(axis.bnuk().rnj(), text, 90, style.omi(), new SizeF((float)bounds.Size.Width, height), TextAlignment2.Center, TextAlignment2.Center, context.rno());
				// When columns grow leftward, the text box ends at x instead of starting there.
				float textX = alignStart ? x : x - size.Width;
				float textY;
				// The band extends up from y when aaxo is false and down when it is true; the text
				// is centred inside it.
				if (!axis.aaxo())
				{
					textY = y - height / 2f - size.Height / 2;
				}
				else
				{
					textY = y + height / 2f - size.Height / 2;
				}
				RectangleF textBounds = new RectangleF(textX, textY, (float)size.Width, (float)size.Height);
				AxisPainter.DrawRotatedText(canvas, Rectangle.Round(textBounds), text, 90, style.omi(), style.omk(), TextAlignment2.Center, TextAlignment2.Top);
				// The separator runs from lineStart to the label column at the band's start edge.
				ShapeDrawing2.FillRegion(canvas, lineStart, y, x, y, axis.bnul());
				// Unless aaxt is None, lines between the node's child items are drawn, reaching
				// past this column's text to childX.
				if (axis.aaxt() != TickMode.None)
				{
					float childX = alignStart ? x + (gap + size.Width) : x - (gap + size.Width);
					AxisPainter.DrawStepLines(canvas, node.GetDescriptor(), lineStart, childX, y, axis, unitHeight);
				}
				if (!axis.aaxo())
				{
					y -= height;
				}
				else
				{
					y += height;
				}
			}
			// Closing separator at the far edge of the level's last band; for an empty level it
			// lands at the start and x does not move.
			ShapeDrawing2.FillRegion(canvas, lineStart, y, x, y, axis.bnul());
			y = startY;
			x = alignStart ? x + size.Width + gap : x - size.Width - gap;
		}
	}

	/// <summary>
	/// Draws one horizontal line at the end of each item's band, walking from y in the axis
	/// direction, so lines land on child boundaries. For example, children with 2 and 1 leaves at
	/// unitHeight 40, starting at y 300 with aaxo false, give lines at 220 and 180.
	/// </summary>
	private static void DrawStepLines(Canvas canvas, IItemList items, float startX, float endX, float y, Axis2 axis, double unitHeight)
	{
		float current = y;
		for (int i = 0; i < items.Count; i++)
		{
			float height = (float)(AxisPainter.CountLeafItems((StyleNode)(object)items[i]) * unitHeight);
			if (!axis.aaxo())
			{
				current -= height;
			}
			else
			{
				current += height;
			}
			ShapeDrawing2.FillRegion(canvas, startX, current, endX, current, axis.bnul());
		}
	}

	/// <summary>
	/// Draws a mark of length aayu at height y beside x; aaxx chooses the side. Inside draws to the
	/// right and Outside to the left, opposite swaps the side, and the cross axis's aauq flag swaps
	/// it again. Cross draws both sides and None draws nothing.
	/// </summary>
	private static void DrawAxisBorders(Canvas canvas, Axis2 axis, bool opposite, float x, float y, Rectangle bounds)
	{
		Axis2 crossAxis = AxisPainter.GetAxisForPosition(axis);
		bool drawRight = false;
		bool drawLeft = false;
		switch (axis.aaxx())
		{
		case TickMode.Inside:
			drawRight = true;
			if (opposite)
			{
				drawRight = false;
				drawLeft = true;
			}
			if (crossAxis.aauq)
			{
				if (opposite)
				{
					drawRight = true;
					drawLeft = false;
				}
				else
				{
					drawRight = false;
					drawLeft = true;
				}
			}
			break;
		case TickMode.Outside:
			drawLeft = true;
			if (opposite)
			{
				drawLeft = false;
				drawRight = true;
			}
			if (crossAxis.aauq)
			{
				if (!opposite)
				{
					drawRight = true;
					drawLeft = false;
				}
				else
				{
					drawRight = false;
					drawLeft = true;
				}
			}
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
			ShapeDrawing2.FillRegion(canvas, x, y, x + axis.aayu(), y, axis.bnul());
		}
		if (drawLeft)
		{
			ShapeDrawing2.FillRegion(canvas, x - axis.aayu(), y, x, y, axis.bnul());
		}
	}

	/// <summary>
	/// Draws a vertical date-scaled category axis. Positions come from DateDifference in the aaxg
	/// unit measured from the minimum aaya, so uneven gaps between dates give uneven spacing. Major
	/// ticks advance by each value's distance to its next AddPeriods position. A final loop walks
	/// minor steps from the minimum and draws border marks except where a minor step lands exactly
	/// on a major one.
	/// </summary>
	private static void DrawCategoryAxis(Canvas canvas, Axis2 axis, bool opposite, float position, Rectangle bounds)
	{
		ArrayList values = axis.aaur;
		ChartContext context = axis.bnuk();
		ShapeDrawing2.FillRegion(canvas, position, (float)bounds.Y, position, (float)bounds.Bottom, axis.bnul());
		float labelX = 0f;
		float gap = axis.bnup().oml();
		TextAlignment2 alignment = TextAlignment2.Right;
		// Placement mirrors DrawAxis without the tick offsets, using only the style gap and aauv.
		if (axis.aauu == 1)
		{
			labelX = bounds.X - axis.aauv - gap;
		}
		else if (axis.aauu == 2)
		{
			labelX = bounds.Right + gap;
			alignment = TextAlignment2.Left;
		}
		else if (axis.aauu == 3)
		{
			if (opposite)
			{
				labelX = position + gap;
				alignment = TextAlignment2.Left;
			}
			else
			{
				labelX = position - gap - axis.aauv;
			}
		}
		LabelStyle2 style = axis.bnup();
		bool hasCustomLabels = false;
		ArrayList items;
		ArrayList[] levels;
		if ((int)axis.aaxf() == 0)
		{
			items = context.axnq().azfl();
			levels = context.axnq().azfn();
			// hasCustomLabels is read from azff or azfg, in step with the aaxf choice.
			hasCustomLabels = context.axnq().azff;
		}
		else
		{
			items = context.axnq().azfm();
			levels = context.axnq().azfp();
			hasCustomLabels = context.axnq().azfg;
		}
		bool useItems = false;
		if (style.cbvg() && items.Count > 0)
		{
			useItems = true;
		}
		// Group levels alone also switch to item labels, but captions are applied only when
		// hasCustomLabels is also set.
		if (levels != null && levels.Length != 0 && items.Count > 0)
		{
			useItems = true;
		}
		int periods = 0;
		int maximum = (int)axis.aaxw();
		int minimum = (int)axis.aaya();
		DateUnit unit = axis.aaxg();
		// The centring flag is read from context.axnk() here. Centring adds one period so each
		// date gets its own slot: a DateDifference of 31 gives 32 periods centred and 31
		// otherwise, and a zero difference without centring becomes 1.
		if (context.axnk().aaxb() || context.addc())
		{
			periods = AxisPainter.DateDifference(unit, maximum, minimum, axis.bnuk().aded()) + 1;
		}
		else
		{
			periods = AxisPainter.DateDifference(unit, maximum, minimum, axis.bnuk().aded());
			if (periods == 0)
			{
				periods = 1;
			}
		}
		double periodHeight = (double)bounds.Height / (double)periods;
		float step = 0f;
		float labelY = 0f;
		float tickY;
		if (axis.aaxo())
		{
			tickY = bounds.Y;
		}
		else
		{
			tickY = bounds.Y + bounds.Height;
		}
		axis.aawz(values.Count);
		for (int index = 0; index < values.Count; index++)
		{
			// Each value is parsed back from its string form, so aaur entries must print as
			// integers.
			int value = int.Parse(axis.aaur[index].ToString());
			int elapsed = AxisPainter.DateDifference(unit, value, minimum, axis.bnuk().aded());
			float center = (float)(periodHeight * elapsed);
			// step is periodHeight times the DateDifference between value and AddPeriods applied
			// to it with aaxv and aaxu; tickY accumulates these steps from the start edge.
			step = (float)(periodHeight * AxisPainter.DateDifference(unit, AxisPainter.AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), value, axis.bnuk().aded()), value, axis.bnuk().aded()));
			if (axis.aaxb() || context.addc())
			{
				center += (float)(periodHeight / 2d);
			}
			if (axis.aaxo())
			{
				tickY += step;
				labelY = bounds.Y + center;
			}
			else
			{
				tickY -= step;
				labelY = bounds.Y + bounds.Height - center;
			}
			// Turns labelY from the label centre into the top of a box of height aauw.
			labelY -= axis.aauw / 2f;
			if (axis.aauu != 0 && index % axis.aayd() == 0)
			{
				string text = string.Empty;
				Color color = style.omk();
				// Default formatting is applied first. If an item's value converts to the same
				// integer, its caption and visible flag reformat the text and colour, and the
				// first match wins.
				if (useItems & hasCustomLabels)
				{
					string caption = string.Empty;
					bool visible = false;
					text = AxisPainter.FormatLabelText(axis, axis.aaur[index]);
					color = CellRenderer.ApplyNegativeColor(axis.aaur[index], style.cbvf(), color);
					foreach (StyleNode node in items)
					{
						int nodeValue;
						if (AxisScaleHelper.TryConvertToInt(node.GetValue(), context.aded(), out nodeValue) && nodeValue == Convert.ToInt32(axis.aaur[index]))
						{
							caption = node.GetCaption();
							visible = node.GetVisible();
							text = CellRenderer.FormatValue(axis.bnuk().adex(), axis.aaur[index], caption, visible, context.aded());
							color = CellRenderer.ApplyNegativeColor(axis.aaur[index], caption, color);
							break;
						}
					}
				}
				else
				{
					text = AxisPainter.FormatLabelText(axis, axis.aaur[index]);
					color = CellRenderer.ApplyNegativeColor(axis.aaur[index], style.cbvf(), color);
				}
				axis.aaus[index] = text;
				RectangleF labelBounds = new RectangleF(labelX, labelY, axis.aauv, axis.aauw);
				AxisPainter.DrawRotatedText(canvas, Rectangle.Round(labelBounds), text, style.cbvi(), style.omi(), color, alignment, TextAlignment2.Center);
			}
			// The start edge always gets a tick line, without a bounds check.
			if (index == 0)
			{
				float start;
				if (axis.aaxo())
				{
					start = bounds.Y;
				}
				else
				{
					start = bounds.Bottom;
				}
				AxisPainter.DrawAxisLine(canvas, axis, opposite, position, start);
			}
			// Ticks are drawn every aayf values and may lie up to tickTolerance pixels outside
			// bounds.
			if (index % axis.aayf() == 0 && tickY + AxisPainter.tickTolerance >= bounds.Y && tickY - AxisPainter.tickTolerance <= bounds.Y + bounds.Height)
			{
				AxisPainter.DrawAxisLine(canvas, axis, opposite, position, tickY);
			}
		}
		float minorY;
		if (axis.aaxo())
		{
			minorY = bounds.Y;
		}
		else
		{
			minorY = bounds.Y + bounds.Height;
		}
		// In the minor walk, current steps by AddPeriods with aaxz/aaxy while nextMajor steps with
		// aaxv/aaxu. A minor step equal to nextMajor draws no mark and advances nextMajor;
		// overshooting advances it once more.
		int current = minimum;
		int nextMajor = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), minimum, axis.bnuk().aded());
		bool drawTick;
		do
		{
			drawTick = true;
			int following = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), current, axis.bnuk().aded());
			if (following == nextMajor)
			{
				drawTick = false;
				nextMajor = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), nextMajor, axis.bnuk().aded());
			}
			if (following >= nextMajor)
			{
				nextMajor = AxisPainter.AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), nextMajor, axis.bnuk().aded());
			}
			// Pixel distance of this minor step, in periods times periodHeight.
			float distance = (float)(periodHeight * AxisPainter.DateDifference(unit, following, current, axis.bnuk().aded()));
			if (axis.aaxo())
			{
				minorY += distance;
			}
			else
			{
				minorY -= distance;
			}
			// The loop stops after the first minor position that falls outside bounds.
			if (drawTick && minorY >= bounds.Y && minorY <= bounds.Y + bounds.Height)
			{
				AxisPainter.DrawAxisBorders(canvas, axis, opposite, position, minorY, bounds);
			}
			current = following;
		}
		while (minorY >= bounds.Y && minorY <= bounds.Y + bounds.Height);
	}

	/// <summary>
	/// Draws a horizontal value axis at y = position and places the title block beside the labels.
	/// It labels and ticks each value that is one major unit from a neighbour, with positions
	/// linear between minimum and maximum. With aaxo the scale runs right to left and values are
	/// visited in reverse. Grid lines and the title block are drawn last.
	/// </summary>
	internal static void DrawValueAxis(Canvas canvas, Axis2 axis, bool opposite, float position, Rectangle bounds, ChartSeries3 series)
	{
		if (ExportHelper.IsEmptyRect(bounds))
		{
			return;
		}
		ChartContext context = axis.bnuk();
		ShapeDrawing2.FillRegion(canvas, (float)bounds.X, position, (float)bounds.Right, position, axis.bnul());
		OperationResult title = axis.bnur();
		float labelY = 0f;
		float gap = axis.bnup().oml();
		// For aauu 1, labels sit below bounds with the title below them; for 2, both sit above;
		// for 3, they follow the axis line at position, above it when opposite is set.
		if (axis.aauu == 1)
		{
			labelY = bounds.Bottom + gap;
			title.GetInner().akvj.Y = (int)(labelY + axis.aauw);
		}
		else if (axis.aauu == 2)
		{
			labelY = bounds.Y - gap - axis.aauw;
			title.GetInner().akvj.Y = (int)labelY - title.GetInner().akvj.Height;
		}
		else if (axis.aauu == 3)
		{
			if (opposite)
			{
				labelY = position - gap - axis.aauw;
				title.GetInner().akvj.Y = (int)labelY - title.GetInner().akvj.Height;
			}
			else
			{
				labelY = position + gap;
				title.GetInner().akvj.Y = (int)(labelY + axis.aauw);
			}
		}
		// The title is right-aligned to bounds in every branch.
		title.GetInner().akvj.X = bounds.Right - title.GetInner().akvj.Width;
		LabelStyle2 style = axis.bnup();
		// The format and linked flag come from the series' first data point; without a point the
		// format is empty, linked is true, and source formatting stays off.
		DataPoint2 point = series.bwyn().afqb(0);
		string format = (point != null) ? point.bnrt() : string.Empty;
		bool linked = (point != null) ? point.bnru() : true;
		bool useSourceFormat = false;
		if (style.cbvg() && point != null)
		{
			useSourceFormat = true;
		}
		ArrayList values = axis.aaur;
		// With aaxl set, the limits and major unit become log10 values, so spacing and the unit
		// test work in log space; aaur values are already there, and PowerOfTen recovers the shown
		// number.
		double maximum = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxw()) : axis.aaxw();
		double minimum = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaya()) : axis.aaya();
		double majorUnit = axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxu()) : axis.aaxu();
		if (!axis.aaxo())
		{
			axis.aawz(values.Count);
			for (int index = 0; index < values.Count; index++)
			{
				double value = Convert.ToDouble(values[index]);
				double displayValue = axis.aaxl() ? ExportHelper.PowerOfTen(value) : value;
				bool onMajorUnit;
				// Indices 2 and up compare with the previous value and indices 0 and 1 with the
				// next; a value is kept only when the precise difference equals majorUnit exactly,
				// and a single-value list always passes.
				if (index - 1 > 0)
				{
					onMajorUnit = Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[index - 1]))) == majorUnit;
				}
				else
				{
					onMajorUnit = index + 1 >= values.Count || Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[index + 1]))) == majorUnit;
				}
				if (!onMajorUnit)
				{
					continue;
				}
				// With minimum 0, maximum 100 and width 400, value 25 maps to bounds.X + 100.
				float tickX = (float)(bounds.X + (value - minimum) / (maximum - minimum) * bounds.Width);
				if (axis.aauu != 0)
				{
					string text = string.Empty;
					Color color = style.omk();
					// Linear values are scaled by 10 to the title's GetLogValue before formatting;
					// a log value of 3 turns 2 into 2000.
					displayValue = axis.aaxl() ? displayValue : displayValue * Math.Pow(10d, axis.bnur().GetLogValue());
					if (useSourceFormat)
					{
						text = CellRenderer.FormatValue(axis.bnuk().adex(), displayValue, format, linked, context.aded());
						color = CellRenderer.ApplyNegativeColor(displayValue, format, color);
					}
					else
					{
						text = AxisPainter.FormatLabelText(axis, displayValue);
						color = CellRenderer.ApplyNegativeColor(displayValue, style.cbvf(), color);
					}
					axis.aaus[index] = text;
					RectangleF labelBounds = new RectangleF(tickX - axis.aauv / 2f, labelY, axis.aauv, axis.aauw);
					AxisPainter.DrawRotatedText(canvas, Rectangle.Round(labelBounds), text, style.cbvi(), style.omi(), color, TextAlignment2.Center, TextAlignment2.Center);
				}
				AxisPainter.DrawTicks(canvas, axis, opposite, tickX, position, bounds);
			}
		}
		else
		{
			axis.aawz(values.Count);
			// Walked from last to first and mapped from the right: with minimum 0, maximum 100 and
			// width 400, value 25 lands at bounds.X + 300.
			for (int index = values.Count - 1; index >= 0; index--)
			{
				double value = Convert.ToDouble(values[index]);
				double displayValue = axis.aaxl() ? ExportHelper.PowerOfTen(value) : value;
				bool onMajorUnit;
				if (index - 1 > 0)
				{
					onMajorUnit = Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[index - 1]))) == majorUnit;
				}
				else
				{
					onMajorUnit = index + 1 >= values.Count || Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[index + 1]))) == majorUnit;
				}
				if (!onMajorUnit)
				{
					continue;
				}
				float tickX = (float)(bounds.X + (maximum - value) / (maximum - minimum) * bounds.Width);
				if (axis.aauu != 0)
				{
					string text = string.Empty;
					Color color = style.omk();
					displayValue = axis.aaxl() ? displayValue : displayValue * Math.Pow(10d, axis.bnur().GetLogValue());
					if (useSourceFormat)
					{
						text = CellRenderer.FormatValue(axis.bnuk().adex(), displayValue, format, linked, context.aded());
						color = CellRenderer.ApplyNegativeColor(displayValue, format, color);
					}
					else
					{
						text = AxisPainter.FormatLabelText(axis, displayValue);
						color = CellRenderer.ApplyNegativeColor(displayValue, style.cbvf(), color);
					}
					axis.aaus[index] = text;
					RectangleF labelBounds = new RectangleF(tickX - axis.aauv / 2f, labelY, axis.aauv, axis.aauw);
					AxisPainter.DrawRotatedText(canvas, Rectangle.Round(labelBounds), text, style.cbvi(), style.omi(), color, TextAlignment2.Center, TextAlignment2.Center);
				}
				AxisPainter.DrawTicks(canvas, axis, opposite, tickX, position, bounds);
			}
		}
		AxisPainter.DrawGridLines(canvas, axis, opposite, position, (float)bounds.X, (float)bounds.Right, bounds);
		ElementRenderer.DrawBlock(axis.bnuk(), title);
	}

	/// <summary>
	/// Places category labels on a circle around the centre of bounds, with an angular step of 2π
	/// divided by the longest series' point count. Each label is formatted, measured, and pushed
	/// out by the style gap beyond half the bounds width. Its box is then shifted by a share of its
	/// width and height that depends on the angle, so it sits outside the circle. With many points
	/// only every labelInterval-th point is labelled.
	/// </summary>
	internal static void DrawRadialAxis(Canvas canvas, SeriesCollection3 seriesCollection, Axis2 axis, Rectangle bounds)
	{
		if (ExportHelper.IsEmptyRect(bounds))
		{
			return;
		}
		if (axis.aayb() == AxisKind2.None)
		{
			return;
		}
		ChartContext context = axis.bnuk();
		ArrayList items;
		LabelStyle2 style = axis.bnup();
		seriesCollection.azfl(0);
		if ((int)axis.aaxf() == 0)
		{
			items = context.axnq().azfl();
			context.axnq().azfn();
		}
		else
		{
			items = context.axnq().azfm();
			context.axnq().azfp();
		}
		float gap = axis.bnup().oml();
		int pointCount = AxisScaleHelper.GetMaxPointCount((IList)seriesCollection.azfs());
		double angleStep = 6.2831853071795862 / pointCount;
		double centerX = bounds.X + bounds.Width / 2d;
		double centerY = bounds.Y + bounds.Height / 2d;
		// startAngle is π/2 plus one step, so index 0, at startAngle minus one step, lands at π/2,
		// the top; later indices move clockwise on screen as the angle falls.
		double startAngle = 1.5707963267948966 + angleStep;
		double radius = bounds.Width / 2d;
		// With 400 points, reduction = 400/2/50 - 1 = 3 and labelInterval = ceil((397/2)/50) =
		// ceil(3.97) = 4, so every fourth point is labelled; 100 or fewer points give an interval
		// of 1.
		int reduction = pointCount / 2 / 50 - 1;
		int labelInterval = (int)Math.Ceiling((double)((pointCount - reduction) / 2d) / 50d);
		int visibleCount = Math.Min(pointCount, axis.aaur.Count);
		int labelIndex = 0;
		// Texts are stored in aaus by labelIndex, not by point index; aawz is called with one more
		// than the expected label count.
		axis.aawz(visibleCount / labelInterval + 1);
		int index = 0;
		while (index < pointCount && index < axis.aaur.Count)
		{
			double angle = startAngle - (index + 1) * angleStep;
			// With aaxo, the label angle is mirrored about the top, so labels run
			// counter-clockwise.
			double labelAngle = axis.aaxo() ? startAngle + (index - 1) * angleStep : angle;
			string text = string.Empty;
			Color color = style.omk();
			SizeF maxSize = new SizeF(axis.aauv, axis.aauw);
			if (style.cbvg() && items.Count > 0)
			{
				string caption = (index < items.Count) ? ((StyleNode)items[index]).GetCaption() : string.Empty;
				bool visible = index < items.Count && ((StyleNode)items[index]).GetVisible();
				text = CellRenderer.FormatValue(axis.bnuk().adex(), axis.aaur[index], caption, visible, context.aded());
				color = CellRenderer.ApplyNegativeColor(axis.aaur[index], caption, color);
			}
			else
			{
				text = AxisPainter.FormatLabelText(axis, axis.aaur[index]);
				color = CellRenderer.ApplyNegativeColor(axis.aaur[index], style.cbvf(), color);
			}
			axis.aaus[labelIndex] = text;
			Font font = style.omi();
			int rotation = style.cbvi();
			Size size = TextMeasurer3.MeasureWrapped(axis.bnuk().rnj(), text, rotation, font, maxSize, TextAlignment2.Center, TextAlignment2.Center, context.rno());
			double offsetX = (radius + gap) * Math.Cos(labelAngle);
			double offsetY = (radius + gap) * Math.Sin(labelAngle);
			// degrees is the label angle, negated under aaxo. In the bands -135..-45, -270..-225
			// and 45..90 the box slides sideways in proportion to the angle; at -90 (bottom) it
			// moves left by half its width, which centres it. In -225..-135 it moves a full width
			// left.
			double degrees = (axis.aaxo() ? -1 : 1) * labelAngle / 3.1415926535897931 * 180d;
			if (degrees >= -135d && degrees <= -45d)
			{
				offsetX = (float)(offsetX + (degrees + 45d) * size.Width / 90d);
			}
			else if (degrees <= -225d && degrees >= -270d)
			{
				offsetX = (float)(offsetX - (degrees + 315d) * size.Width / 90d);
			}
			else if (degrees <= 90d && degrees >= 45d)
			{
				offsetX = (float)(offsetX - (degrees - 45d) * size.Width / 90d);
			}
			else if (degrees <= -135d && degrees >= -225d)
			{
				offsetX -= size.Width;
			}
			// The vertical shift uses the unmirrored angle; at -180 or 0 degrees offsetY gains
			// half the box height, which centres the box on a left- or right-hand anchor.
			degrees = angle / 3.1415926535897931 * 180d;
			if (degrees >= -225d && degrees <= -135d)
			{
				offsetY = (float)(offsetY - (degrees + 135d) * size.Height / 90d);
			}
			else if (degrees >= -45d && degrees <= 45d)
			{
				offsetY = (float)(offsetY + (degrees + 45d) * size.Height / 90d);
			}
			else if ((degrees <= -225d && degrees >= -270d) || (degrees <= 90d && degrees >= 45d))
			{
				offsetY += size.Height;
			}
			// Offsets were computed around the centre with y pointing up; subtracting from centerY
			// converts them to screen coordinates.
			offsetX = centerX + offsetX;
			offsetY = centerY - offsetY;
			Rectangle labelBounds = new Rectangle((int)offsetX, (int)offsetY, size.Width, size.Height);
			AxisPainter.DrawRotatedText(canvas, labelBounds, text, rotation, font, color, TextAlignment2.Center, TextAlignment2.Center);
			labelIndex++;
			// Points between labels are skipped by stepping labelInterval at a time.
			index += labelInterval;
		}
	}
}
