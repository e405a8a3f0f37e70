/*
 * Lays out, measures and draws pie-chart data labels and handles their collisions.
 * CollectOverlapGroups finds sets of label rectangles that overlap, dropping any set contained in
 * a larger one. ShiftOverlappingGroup then moves the labels of each set vertically, one spacing
 * apart, and records sets whose last label ends past the chart area's top or bottom. MeasureLabel
 * and DrawLabel build the same label text from the series name, category, value and percent.
 * MeasureLabel returns the padded size, and DrawLabel paints the background, legend key and text,
 * restoring the saved graphics state at the end.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal partial struct PieChartRenderer2
{
	/// <summary>
	/// Handles one group per call and then recurses on the indices still left, so the recursion
	/// depth equals the number of groups and it stops once the list is empty. The first remaining
	/// index seeds the group, and MoveNodesOfType is handed both lists with the seed's label, so
	/// the group may grow before sorting. plotBounds and bounds are only passed through to the
	/// recursive call.
	/// </summary>
	private static void ShiftOverlappingGroup(Series series, IntList indices, Rectangle plotBounds, Rectangle bounds, ArrayList outOfBounds)
	{
		IntList group;
		DataLabel2 current;
		DataLabel2 neighbor;
		ChartArea chartArea = series.kmm();
		if (indices.GetCount() < 1)
		{
			return;
		}
		// Spacing is the gap kept between labels after a move, and it is also the inflation margin
		// given to RectsOverlap.
		float num = Spacing;
		DataPointCollection points = series.knl();
		int first = indices[0];
		DataLabel2 firstLabel = points.aqjd(first).GetLineFormat();
		// The seed is removed before recursing, so each call shrinks the list by at least one
		// index and the recursion ends.
		indices.RemoveAt(0);
		group = new IntList();
		group.Add(first);
		MoveNodesOfType(series, group, indices, firstLabel);
		// The value from atoo() picks the direction. Cases 1 and 4 stack the group upward (Y
		// decreases), and cases 2 and 3 stack it downward (Y increases). Any other value moves
		// nothing.
		switch (firstLabel.atoo())
		{
		case 1:
			if (series.knl().aqjd(group[0]).GetLineFormat().atnt >= 0.0)
			{
				SortIndexRange(series, group, 0, group.GetCount() - 1, true);
			}
			else
			{
				SortIndexRange(series, group, 0, group.GetCount() - 1, true);
			}
			current = series.knl().aqjd(group[0]).GetLineFormat();
			// The neighbor wraps around, so the last point is compared with point 0.
			if (group[0] == points.Count - 1)
			{
				neighbor = points.aqjd(0).GetLineFormat();
			}
			else
			{
				neighbor = points.aqjd(group[0] + 1).GetLineFormat();
			}
			if (RectsOverlap(current.atnf, neighbor.atnf, num))
			{
				// Worked example with a spacing of 4: current Y=100 and Bottom=120, neighbor
				// Y=110. num3=10 and num4=7. When atnu holds, both labels move and leave a gap of
				// 4 (current 93..113, neighbor at 117). Otherwise only current moves, by 14, to
				// 86..106.
				float num3 = Math.Abs(neighbor.atnf.Y - current.atnf.Bottom);
				float num4 = (num3 + num) / 2f;
				if (neighbor.atnu)
				{
					current.atnf.Y -= num4;
					neighbor.atnf.Y += num4;
				}
				else
				{
					current.atnf.Y -= num3 + num;
				}
			}
			// Each later label is placed against the one before it. If its bottom reaches d below
			// the previous label's top, it moves up by d plus the spacing, so it ends exactly one
			// spacing above.
			for (int i = 1; i < group.GetCount(); i++)
			{
				neighbor = series.knl().aqjd(group[i]).GetLineFormat();
				float num5 = Math.Abs(current.atnf.Y - neighbor.atnf.Bottom);
				neighbor.atnf.Y -= num5 + num;
				current = neighbor;
			}
			// Only the last, outermost label is tested. If it has crossed Y=0, every index of the
			// group is reported as out of bounds, not just the ones that spill over.
			if (series.knl().aqjd(group[group.GetCount() - 1]).GetLineFormat().atnf.Y < 0f)
			{
				for (int i = 0; i < group.GetCount(); i++)
				{
					outOfBounds.Add(group[i]);
				}
			}
			break;
		case 2:
			SortIndexRange(series, group, 0, group.GetCount() - 1, false);
			current = series.knl().aqjd(group[0]).GetLineFormat();
			// The neighbor wraps backward, so point 0 is compared with the last point.
			if (group[0] == 0)
			{
				neighbor = points.aqjd(points.Count - 1).GetLineFormat();
			}
			else
			{
				neighbor = points.aqjd(group[0] - 1).GetLineFormat();
			}
			if (RectsOverlap(current.atnf, neighbor.atnf, num))
			{
				float num3 = Math.Abs(neighbor.atnf.Bottom - current.atnf.Y);
				float num4 = (num3 + num) / 2f;
				if (neighbor.atnu)
				{
					current.atnf.Y += num4;
					neighbor.atnf.Y -= num4;
				}
				else
				{
					current.atnf.Y += num3 + num;
				}
			}
			for (int i = 1; i < group.GetCount(); i++)
			{
				neighbor = series.knl().aqjd(group[i]).GetLineFormat();
				float num5 = Math.Abs(current.atnf.Bottom - neighbor.atnf.Y);
				neighbor.atnf.Y += num5 + num;
				current = neighbor;
			}
			// Downward groups are tested against chartArea.cden rather than against zero.
			if (series.knl().aqjd(group[group.GetCount() - 1]).GetLineFormat().atnf.Y > chartArea.cden)
			{
				for (int i = 0; i < group.GetCount(); i++)
				{
					outOfBounds.Add(group[i]);
				}
			}
			break;
		case 3:
			SortIndexRange(series, group, 0, group.GetCount() - 1, true);
			current = series.knl().aqjd(group[0]).GetLineFormat();
			if (group[0] == points.Count - 1)
			{
				neighbor = points.aqjd(0).GetLineFormat();
			}
			else
			{
				neighbor = points.aqjd(group[0] + 1).GetLineFormat();
			}
			if (RectsOverlap(current.atnf, neighbor.atnf, num))
			{
				float num3 = Math.Abs(neighbor.atnf.Bottom - current.atnf.Y);
				float num4 = (num3 + num) / 2f;
				if (neighbor.atnu)
				{
					current.atnf.Y += num4;
					neighbor.atnf.Y -= num4;
				}
				else
				{
					current.atnf.Y += num3 + num;
				}
			}
			for (int i = 1; i < group.GetCount(); i++)
			{
				neighbor = series.knl().aqjd(group[i]).GetLineFormat();
				float num5 = Math.Abs(current.atnf.Bottom - neighbor.atnf.Y);
				neighbor.atnf.Y += num5 + num;
				current = neighbor;
			}
			if (series.knl().aqjd(group[group.GetCount() - 1]).GetLineFormat().atnf.Y > chartArea.cden)
			{
				for (int i = 0; i < group.GetCount(); i++)
				{
					outOfBounds.Add(group[i]);
				}
			}
			break;
		case 4:
			SortIndexRange(series, group, 0, group.GetCount() - 1, false);
			current = series.knl().aqjd(group[0]).GetLineFormat();
			if (group[0] == 0)
			{
				neighbor = points.aqjd(points.Count - 1).GetLineFormat();
			}
			else
			{
				neighbor = points.aqjd(group[0] - 1).GetLineFormat();
			}
			if (RectsOverlap(current.atnf, neighbor.atnf, num))
			{
				float num3 = Math.Abs(neighbor.atnf.Y - current.atnf.Bottom);
				float num4 = (num3 + num) / 2f;
				if (neighbor.atnu)
				{
					current.atnf.Y -= num4;
					neighbor.atnf.Y += num4;
				}
				else
				{
					current.atnf.Y -= num3 + num;
				}
			}
			for (int i = 1; i < group.GetCount(); i++)
			{
				neighbor = series.knl().aqjd(group[i]).GetLineFormat();
				float num5 = Math.Abs(current.atnf.Y - neighbor.atnf.Bottom);
				neighbor.atnf.Y -= num5 + num;
				current = neighbor;
			}
			if (series.knl().aqjd(group[group.GetCount() - 1]).GetLineFormat().atnf.Y < 0f)
			{
				for (int i = 0; i < group.GetCount(); i++)
				{
					outOfBounds.Add(group[i]);
				}
			}
			break;
		}
		ShiftOverlappingGroup(series, indices, plotBounds, bounds, outOfBounds);
	}

	private static void SortIndexRange(Series series, IntList indices, int start, int end, bool ascending)
	{
		// The guard also ends the recursion. A range of zero or one element, or a bound past the
		// list, returns at once.
		if (end >= indices.GetCount() || start >= indices.GetCount() || end <= start)
		{
			return;
		}
		// This is an in-place quicksort on the atnt value of each index's label. Every element
		// that sorts before the pivot is moved to the front of the range, and num counts the
		// moves, so the pivot ends at start+num.
		DataLabel2 pivot = series.knl().aqjd(indices[start]).GetLineFormat();
		int num = 0;
		for (int i = start + 1; i <= end; i++)
		{
			DataLabel2 label = series.knl().aqjd(indices[i]).GetLineFormat();
			if (ascending)
			{
				if (label.atnt < pivot.atnt)
				{
					// Inserting at start shifts the element being moved from i to i+1, which is
					// why RemoveAt uses i+1. Trace, ascending, with atnt values [5,3,8,1]: 3 and
					// then 1 move to the front, giving [1,3,5,8] with the pivot at index 2 and
					// num=2.
					indices.Insert(start, indices[i]);
					indices.RemoveAt(i + 1);
					num++;
				}
			}
			else if (label.atnt > pivot.atnt)
			{
				indices.Insert(start, indices[i]);
				indices.RemoveAt(i + 1);
				num++;
			}
		}
		// The two sides are sorted around the pivot, which stays fixed at start+num. Elements
		// equal to the pivot stay on its right.
		SortIndexRange(series, indices, start, start + num - 1, ascending);
		SortIndexRange(series, indices, start + num + 1, end, ascending);
	}

	private static bool RectsOverlap(RectangleF first, RectangleF second, float spacing)
	{
		first = new RectangleF(first.X, first.Y, first.Width, first.Height);
		second = new RectangleF(second.X, second.Y, second.Width, second.Height);
		// A rectangle of zero width or height never collides, whatever the spacing.
		if ((double)first.Width == 0.0 || (double)first.Height == 0.0 || (double)second.Width == 0.0 || (double)second.Height == 0.0)
		{
			return false;
		}
		// Each rectangle grows by spacing/2 on every side, so boxes closer than the spacing count
		// as overlapping. Example with spacing 4: (0,0,10,10) and (12,0,10,10) are 2 apart, yet
		// they report true. A negative spacing shrinks both instead.
		first.Inflate(spacing / 2f, spacing / 2f);
		second.Inflate(spacing / 2f, spacing / 2f);
		// The test asks whether one of second's vertical edges lies within first's horizontal span
		// and one of its horizontal edges lies within first's vertical span. Edges that touch
		// count as overlap.
		if (((double)second.Left >= (double)first.Left && (double)second.Left <= (double)first.Right) || ((double)second.Right >= (double)first.Left && (double)second.Right <= (double)first.Right))
		{
			if (((double)second.Bottom >= (double)first.Top && (double)second.Bottom <= (double)first.Bottom) || ((double)second.Top >= (double)first.Top && (double)second.Top <= (double)first.Bottom))
			{
				return true;
			}
		}
		// The same test runs again with the roles swapped. This catches the case where first's
		// edges lie inside second, such as a small rectangle fully inside a large one.
		RectangleF rectangleF = first;
		RectangleF rectangleF2 = second;
		first = rectangleF2;
		second = rectangleF;
		if (((double)second.Left >= (double)first.Left && (double)second.Left <= (double)first.Right) || ((double)second.Right >= (double)first.Left && (double)second.Right <= (double)first.Right))
		{
			if (((double)second.Bottom >= (double)first.Top && (double)second.Bottom <= (double)first.Bottom) || ((double)second.Top >= (double)first.Top && (double)second.Top <= (double)first.Bottom))
			{
				return true;
			}
		}
		return false;
	}

	internal static ArrayList FindCollisions(Series series, Rectangle bounds, LabelPosition position)
	{
		return CollectOverlapGroups(series, ExportHelper.ToRectangleF(bounds), position);
	}

	internal static ArrayList FindCollisionsAll(Series series, Rectangle bounds)
	{
		// The enum's default value is used as the position filter, so labels still pass when
		// atof() holds.
		return CollectOverlapGroups(series, ExportHelper.ToRectangleF(bounds), default(LabelPosition));
	}

	/// <summary>
	/// Returns an ArrayList of sorted IntList groups of point indices. A label takes part only if
	/// its position matches, or atof() holds, and its rectangle has nonzero width and height. The
	/// cost is quadratic in the number of points.
	/// </summary>
	internal static ArrayList CollectOverlapGroups(Series series, RectangleF bounds, LabelPosition position)
	{
		float num = Spacing;
		DataPointCollection points = series.knl();
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < points.Count; i++)
		{
			DataLabel2 label = points.aqjd(i).GetLineFormat();
			if ((label.ajdi() != position && !label.atof()) || (!(label.atnf.Width != 0f) || !(label.atnf.Height != 0f)))
			{
				continue;
			}
			IntList group = new IntList();
			bool flag = false;
			for (int j = 0; j < points.Count; j++)
			{
				DataLabel2 other = points.aqjd(j).GetLineFormat();
				if ((other.ajdi() != position && !other.atof()) || (!(other.atnf.Width != 0f) || !(other.atnf.Height != 0f)) || i == j)
				{
					continue;
				}
				// The spacing is chosen for each pair from the outer label's settings. With -4
				// each box shrinks by 2 per side, so two boxes must intrude on each other by 4
				// units or more before they count as colliding.
				num = ((!label.atob().auwx().aedk()) ? (-4f) : Spacing);
				if (RectsOverlap(label.atnf, other.atnf, num))
				{
					flag = true;
					group.Add(j);
				}
			}
			if (flag)
			{
				// A group holds i together with every label that collides with i. Sorting lets
				// groups be compared as sets in the next pass.
				group.Add(i);
				group.Sort();
				arrayList.Add(group);
			}
		}
		// Removes any group that is contained in another. Example: 0 overlaps 1 and 1 overlaps 2,
		// giving {0,1}, {0,1,2} and {1,2}. Only {0,1,2} is kept. Of two identical groups, the
		// earlier one is the one removed.
		for (int k = 0; k < arrayList.Count; k++)
		{
			IntList group2 = (IntList)arrayList[k];
			for (int l = k + 1; l < arrayList.Count; l++)
			{
				IntList group3 = (IntList)arrayList[l];
				if (group2.GetCount() <= group3.GetCount())
				{
					if (!group3.ContainsAll(group2))
					{
						continue;
					}
					// Removing k shifts the list down, so k is stepped back and the inner loop is
					// left; the next outer pass then revisits the same slot.
					arrayList.RemoveAt(k);
					k--;
					break;
				}
				if (group2.ContainsAll(group3))
				{
					arrayList.RemoveAt(l);
					l--;
				}
			}
		}
		return arrayList;
	}

	private static void ExpandBoundsFromRect(Rectangle outer, RectangleF inner, ref float overflow)
	{
		ExpandBoundsTo(ExportHelper.ToRectangleF(outer), inner, ref overflow);
	}

	/// <summary>
	/// Leaves overflow as the largest distance by which inner pokes out past any side of outer.
	/// overflow is only ever raised, so the caller's value acts as a running maximum. Example:
	/// outer (0,0,100,100) and inner (-5,90,20,20) stick out 5 on the left and 10 at the bottom, so
	/// overflow becomes at least 10.
	/// </summary>
	private static void ExpandBoundsTo(RectangleF outer, RectangleF inner, ref float overflow)
	{
		if ((double)inner.Left < (double)outer.Left)
		{
			float num = outer.Left - inner.Left;
			if (num > overflow)
			{
				overflow = num;
			}
		}
		if ((double)inner.Top < (double)outer.Top)
		{
			float num = outer.Top - inner.Top;
			if (num > overflow)
			{
				overflow = num;
			}
		}
		if ((double)inner.Right > (double)outer.Right)
		{
			float num = inner.Right - outer.Right;
			if (num > overflow)
			{
				overflow = num;
			}
		}
		if ((double)inner.Bottom > (double)outer.Bottom)
		{
			float num = inner.Bottom - outer.Bottom;
			if (num > overflow)
			{
				overflow = num;
			}
		}
	}

	/// <summary>
	/// Converts a share of the total into degrees of the circle. For example, value 25 with total
	/// 100 gives 90. The sign of value is dropped, and a zero total gives 0 instead of a division
	/// result.
	/// </summary>
	private static double AngleSweep(double value, double total)
	{
		if (total == 0.0)
		{
			return 0.0;
		}
		return Math.Abs(value) / total * 360.0;
	}

	internal static RectangleF ToPieBounds(Rectangle bounds, double startAngle, double sweepAngle)
	{
		RectangleF rectF = new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
		return GetPieBounds(rectF, startAngle, sweepAngle);
	}

	/// <summary>
	/// The pie path is widened with a 1-unit pen before its bounds are taken, so the rectangle
	/// includes the outline stroke. Both the path and the pen are disposed by their using blocks.
	/// </summary>
	internal static RectangleF GetPieBounds(RectangleF bounds, double startAngle, double sweepAngle)
	{
		using (GraphicsPath graphicsPath = new GraphicsPath())
		{
			graphicsPath.AddPie(bounds.X, bounds.Y, bounds.Width, bounds.Height, (float)startAngle, (float)sweepAngle);
			OutlinePen pen = new OutlinePen(Color.Black, 1f);
			using (Pen widenPen = pen.auqc())
			{
				graphicsPath.Widen(widenPen);
			}
			return ImageTextHelper.GetPathBounds(graphicsPath);
		}
	}

	/// <summary>
	/// Returns true for a null point, a placeholder point, or a read-only CACHED point.
	/// MeasureLabel and DrawLabel both skip a non-null point when this returns true. They handle a
	/// null point themselves, before calling this.
	/// </summary>
	internal static bool IsRenderable(ShapeNode3 point)
	{
		if (point == null)
		{
			return true;
		}
		if (point.IsPlaceholder())
		{
			return true;
		}
		if (point.GetSecondaryUnit() == DataType.CACHED && point.GetIsReadOnly())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gives the outer size of one label: the text size, plus the legend key when ajdd() holds,
	/// plus padding that depends on the chart type. It returns a zero size for a skipped point or
	/// for empty custom text. The text is built exactly as DrawLabel builds it, so the measured
	/// size matches what gets drawn.
	/// </summary>
	internal static SizeF MeasureLabel(Canvas canvas, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, double percent, float maxWidth, float maxHeight, double value)
	{
		Series series = seriesCollection.aeyn(seriesIndex);
		ChartArea chartArea = series.kmm();
		ShapeNode3 point = series.knl().aqjd(pointIndex);
		// A missing point falls back to the series-level object from kmj(), and that fallback is
		// never tested with IsRenderable.
		if (point == null)
		{
			point = series.kmj();
		}
		else if (IsRenderable(point))
		{
			return new SizeF(0f, 0f);
		}
		ValueAxis axis;
		ArrayList arrayList;
		// The series' axis group selects both the value axis and the category list, and these
		// supply the category text for pointIndex.
		if (series.kpa() == AxisGroup.ROW)
		{
			axis = chartArea.adcl();
			arrayList = chartArea.addj().aeyn();
		}
		else
		{
			axis = chartArea.adcn();
			arrayList = chartArea.addj().aeyo();
		}
		DataLabel2 label = point.GetLineFormat();
		string seriesName = series.knd();
		bool linkedCategory = label.ajdw();
		// When ajde() holds, the category format is taken as linked. The format then comes from
		// the category entry, or is empty when pointIndex is out of range.
		if (label.ajde())
		{
			linkedCategory = true;
		}
		string categoryFormat = label.ajde() ? string.Empty : label.ajdv();
		string text2;
		if (linkedCategory)
		{
			categoryFormat = ((pointIndex >= 0 && pointIndex < arrayList.Count) ? ((DataPoint)arrayList[pointIndex]).bcce() : string.Empty);
			bool flag = pointIndex >= 0 && pointIndex < arrayList.Count && ((DataPoint)arrayList[pointIndex]).bccd();
			// An index outside axis.aaur falls back to the area-wide text from adeh() instead of
			// formatting a value.
			text2 = ((pointIndex >= 0 && pointIndex < axis.aaur.Count) ? CellRenderer3.FormatValue(chartArea.adex(), axis.aaur[pointIndex], categoryFormat, flag, chartArea.aded()) : chartArea.adeh());
		}
		else
		{
			text2 = ((pointIndex >= 0 && pointIndex < axis.aaur.Count) ? CellRenderer3.FormatValue(chartArea.adex(), axis.aaur[pointIndex], categoryFormat, label.ajdc(), chartArea.aded()) : chartArea.adeh());
		}
		bool linkedValue = label.ajdw();
		if (label.ajde())
		{
			linkedValue = true;
		}
		string valueFormat = label.ajde() ? string.Empty : label.ajdv();
		string text4;
		string text3;
		if (linkedValue)
		{
			// pointIndex -1 means there is no real point, so the passed value is formatted instead
			// of the point's own.
			text4 = ((pointIndex != -1) ? CellRenderer3.FormatValue(chartArea.adex(), point.GetOpacity(), point.GetLabel(), point.GetIsChecked(), chartArea.aded()) : CellRenderer3.FormatValue(chartArea.adex(), value, valueFormat, label.ajdx(), chartArea.aded()));
		}
		else
		{
			text4 = ((pointIndex != -1) ? CellRenderer3.FormatValue(chartArea.adex(), point.GetOpacity(), valueFormat, label.ajdx(), chartArea.aded()) : CellRenderer3.FormatValue(chartArea.adex(), value, valueFormat, label.ajdx(), chartArea.aded()));
		}
		// A linked format, an empty format or one equal to the looked-up string all use the
		// default percent format. Any other format is applied to the percent as it is.
		if (label.ajdw() || label.ajdv() == string.Empty || label.ajdv() == StringPool.Lookup(-187747833))
		{
			text3 = CellRenderer3.FormatValue(chartArea.adex(), percent, StringPool.Lookup(-187824775), false, chartArea.aded());
		}
		else
		{
			string text5 = ((label.ajdv() == string.Empty) ? StringPool.Lookup(-187824775) : label.ajdv());
			text3 = CellRenderer3.FormatValue(chartArea.adex(), percent, text5, label.ajdx(), chartArea.aded());
		}
		string separator = label.ajdl();
		Font font = label.atob().akvu();
		label.ajdm();
		TextAlignment2 horizontalAlignment = label.ajdn();
		TextAlignment2 verticalAlignment = label.ajdo();
		SizeF sizeF = new SizeF((float)label.atoj(), (float)label.atol());
		if (!label.ajeg())
		{
			// Without ajeg(), the width is set to 10000 so the text does not wrap.
			maxWidth = 10000f;
		}
		string text = string.Empty;
		Size size = Size.Empty;
		// Unless ajep() exists with qbq set, the stored text is cleared. In the no-custom-text
		// path below it is set again to the newly built string.
		if (label.ajep() == null || !label.ajep().qbq)
		{
			label.atob((string)null);
		}
		if (label.ajdy() == null)
		{
			// The parts are joined in a fixed order: series name, category, value, percent. The
			// separator goes only between parts that are present, so a single part has no
			// separator.
			if (label.ajdg())
			{
				text += seriesName;
			}
			if (label.ajdc())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += text2;
			}
			if (label.ajdf())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += text4;
			}
			if (label.ajde())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += text3;
			}
			label.atob(text);
			// The run list is refilled with one run of the built text for layout, then cleared
			// again after measuring, so no runs are left stored on the label.
			label.ajdz().Clear();
			label.ajdz().bmap(text, label.atob().akvu(), label.atob().akvx(), label.atob().becb(), RangeMode.bfgw, 0.0);
			TextAlignmentSettings alignment = new TextAlignmentSettings();
			alignment.bdch(TextLayoutHelper.ToStringAlignment(horizontalAlignment));
			alignment.bdci(TextLayoutHelper.ToStringAlignment(verticalAlignment));
			float x = 0f;
			float y = 0f;
			float width = maxWidth;
			Rectangle rectangle = chartArea.adew();
			// The layout box is maxWidth wide and half the chart area's height tall.
			RectangleF rectangleF = new TextLayoutEngine3(new RectangleF(x, y, width, (float)rectangle.Height * 0.5f), alignment, label.ajdz(), label.atob().akvu(), ExportHelper.IsStrictNumber(text), true)
			{
				styleSource = label.atog(),
				fontUsageSink = chartArea.adfa().bnfe()
			}.Layout(label.atob().auwu().rnj(), chartArea.rno());
			// Adding 0.5 before truncating rounds a positive size to the nearest whole number, so
			// 37.6 becomes 38.
			size = new Size((int)(rectangleF.Width + 0.5), (int)(rectangleF.Height + 0.5));
			label.ajdz().Clear();
		}
		else if (label.atoh())
		{
			// The rich-run path edits each run's text in place. Only the first looked-up string
			// found in a run is replaced, and the runs stay stored on the label after measuring.
			string text6 = string.Empty;
			for (int i = 0; i < label.ajdz().Count; i++)
			{
				ITextStyle run = label.ajdz()[i];
				if (run.GetName().IndexOf(StringPool.Lookup(-188014080)) >= 0)
				{
					run.SetName(run.GetName().Replace(StringPool.Lookup(-188014080), seriesName));
				}
				else if (run.GetName().IndexOf(StringPool.Lookup(-188014052)) >= 0)
				{
					run.SetName(run.GetName().Replace(StringPool.Lookup(-188014052), text2));
				}
				else if (run.GetName().IndexOf(StringPool.Lookup(-188013846)) >= 0)
				{
					run.SetName(run.GetName().Replace(StringPool.Lookup(-188013846), text4));
				}
				else if (run.GetName().IndexOf(StringPool.Lookup(-188013858)) >= 0)
				{
					run.SetName(run.GetName().Replace(StringPool.Lookup(-188013858), text3));
				}
				text6 += run.GetName();
			}
			TextAlignmentSettings alignment2 = new TextAlignmentSettings();
			alignment2.bdch(TextLayoutHelper.ToStringAlignment(horizontalAlignment));
			alignment2.bdci(TextLayoutHelper.ToStringAlignment(verticalAlignment));
			float x2 = 0f;
			float y2 = 0f;
			float width2 = maxWidth;
			Rectangle rectangle = chartArea.adew();
			RectangleF rectangleF2 = new TextLayoutEngine3(new RectangleF(x2, y2, width2, (float)rectangle.Height * 0.5f), alignment2, label.ajdz(), label.atob().akvu(), ExportHelper.IsStrictNumber(text6), true)
			{
				styleSource = label.atog(),
				fontUsageSink = chartArea.adfa().bnfe()
			}.Layout(label.atob().auwu().rnj(), chartArea.rno());
			size = new Size((int)(rectangleF2.Width + 0.5), (int)(rectangleF2.Height + 0.5));
		}
		else
		{
			// The plain custom text path replaces only the first of the looked-up strings that
			// occurs in the text, then measures it unrotated within the same width and half-height
			// box.
			text = label.ajdy();
			if (text == string.Empty)
			{
				return new SizeF(0f, 0f);
			}
			if (text.IndexOf(StringPool.Lookup(-188014080)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188014080), seriesName);
			}
			else if (text.IndexOf(StringPool.Lookup(-188014052)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188014052), text2);
			}
			else if (text.IndexOf(StringPool.Lookup(-188013846)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188013846), text4);
			}
			else if (text.IndexOf(StringPool.Lookup(-188013832)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188013832), text2);
			}
			else if (text.IndexOf(StringPool.Lookup(-188013879)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188013879), text4);
			}
			float width3 = maxWidth;
			Rectangle rectangle = chartArea.adew();
			SizeF size2 = new SizeF(width3, (float)rectangle.Height * 0.5f);
			size = TextLayoutHelper.MeasureRotatedTextSizeF(canvas, text, 0, font, size2, horizontalAlignment, verticalAlignment, chartArea.rno());
			char[] array = new char[2]
			{
				'%',
				'.'
			};
			// One unit is added when the text contains a percent sign or a decimal point.
			if (text.IndexOfAny(array) >= 0)
			{
				size.Width++;
			}
		}
		SizeF result;
		if (label.ajdd())
		{
			// With a legend key, its width plus two InitialDepth gaps goes on the left. The height
			// stays that of the text alone.
			result = new SizeF((float)size.Width + sizeF.Width, size.Height);
			result.Width += InitialDepth * 2;
		}
		else
		{
			result = new SizeF(size.Width, size.Height);
		}
		// Padding depends on the chart type. Rich-text labels use their four margins, button
		// labels add InitialDepth on the left and right only, and all others add it on every side.
		// Example: 40x12 text becomes 40+2d by 12+2d, where d is InitialDepth.
		if (series.knr() == ChartType2.RICH_TEXT)
		{
			result.Width += label.atoq() + label.ator();
			result.Height += label.atos() + label.atot();
		}
		else if (series.knr() == ChartType2.BUTTON)
		{
			result.Width += InitialDepth * 2;
		}
		else
		{
			result.Width += InitialDepth * 2;
			result.Height += InitialDepth * 2;
		}
		return result;
	}

	/// <summary>
	/// Draws one label inside bounds. The graphics state saved by lpx() is restored at the end,
	/// which undoes the rotation and text-hint changes made here. The early return comes before the
	/// save, so nothing needs restoring then.
	/// </summary>
	internal static void DrawLabel(Canvas canvas, ChartArea chartArea, int seriesIndex, int pointIndex, double percent, RectangleF bounds, double value)
	{
		Series series = chartArea.addj().aeyn(seriesIndex);
		ShapeNode3 point = series.knl().aqjd(pointIndex);
		if (point == null)
		{
			point = series.kmj();
		}
		else if (IsRenderable(point))
		{
			return;
		}
		DataLabel2 label = point.GetLineFormat();
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num5 = 0f;
		// These four margins are read only when ajep() exists and stay zero otherwise. They feed
		// both the rich-text inset and the centering offset of the text box.
		if (label.ajep() != null)
		{
			num = (float)UnitConverter3.mte(label.ajep().qbl);
			num2 = (float)UnitConverter3.mte(label.ajep().qbm);
			num3 = (float)UnitConverter3.mte(label.ajep().qbn);
			num5 = (float)UnitConverter3.mte(label.ajep().qbo);
		}
		RectangleF layoutRectangle = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		// chartArea.adce receives the layout rectangle by reference and can change it before it is
		// used.
		chartArea.adce(ref layoutRectangle);
		GraphicsState state = canvas.lpx();
		if (label.atob().auwu().adcp().auww().bcgw() && label.atob().auww().bcgw())
		{
			if (label.ajdi() == LabelPosition.TEXTBOX || label.ajdi() == LabelPosition.RICHTEXT)
			{
				if (canvas.lqi() != TextRenderingHint.AntiAlias)
				{
					canvas.lpn(TextRenderingHint.AntiAlias, false);
				}
			}
		}
		float num7 = layoutRectangle.X + layoutRectangle.Width / 2f;
		float num8 = layoutRectangle.Y + layoutRectangle.Height / 2f;
		bool flag = false;
		// A nonzero ajdm() rotates the label about its center: the origin moves to the center and
		// turns by -ajdm() degrees. After that, each rectangle is shifted by minus the center so
		// it lies around the new origin.
		if (label.ajdm() != 0)
		{
			flag = true;
			canvas.lpt(num7, num8);
			canvas.lpn((float)(-label.ajdm()));
		}
		ValueAxis axis;
		ArrayList arrayList;
		if (series.kpa() == AxisGroup.ROW)
		{
			axis = chartArea.adcl();
			arrayList = chartArea.addj().aeyn();
		}
		else
		{
			axis = chartArea.adcn();
			arrayList = chartArea.addj().aeyo();
		}
		string seriesName = series.knd();
		bool flag2 = false;
		string text2 = ((pointIndex >= 0 && pointIndex < arrayList.Count) ? ((DataPoint)arrayList[pointIndex]).bcce() : string.Empty);
		bool flag3 = pointIndex >= 0 && pointIndex < arrayList.Count && ((DataPoint)arrayList[pointIndex]).bccd();
		string categoryText = ((pointIndex >= 0 && pointIndex < axis.aaur.Count) ? CellRenderer3.FormatValue(chartArea.adex(), axis.aaur[pointIndex], text2, flag3, chartArea.aded()) : chartArea.adeh());
		if (pointIndex >= 0 && pointIndex < axis.aaur.Count)
		{
			// Either red-highlight flag later turns the text red, but only in the plain custom
			// text path.
			flag2 = CellRenderer3.IsNegativeHighlight(axis.aaur[pointIndex], text2);
		}
		bool linkedValue = label.ajdw();
		if (label.ajde())
		{
			linkedValue = true;
		}
		string valueFormat = label.ajde() ? string.Empty : label.ajdv();
		bool flag5 = false;
		string text3;
		string text4;
		if (linkedValue)
		{
			text3 = ((pointIndex != -1) ? CellRenderer3.FormatValue(chartArea.adex(), point.GetOpacity(), point.GetLabel(), point.GetIsChecked(), chartArea.aded()) : CellRenderer3.FormatValue(chartArea.adex(), value, valueFormat, label.ajdx(), chartArea.aded()));
			if (pointIndex != -1)
			{
				flag5 = CellRenderer3.IsNegativeHighlight(point.GetOpacity(), point.GetLabel());
			}
		}
		else
		{
			text3 = ((pointIndex != -1) ? CellRenderer3.FormatValue(chartArea.adex(), point.GetOpacity(), valueFormat, label.ajdx(), chartArea.aded()) : CellRenderer3.FormatValue(chartArea.adex(), value, valueFormat, label.ajdx(), chartArea.aded()));
		}
		// The label's atnv is added to the percent before formatting.
		percent += (double)label.atnv;
		if (label.ajdw() || label.ajdv() == string.Empty || label.ajdv() == StringPool.Lookup(-187747833))
		{
			text4 = CellRenderer3.FormatValue(chartArea.adex(), percent, StringPool.Lookup(-187824775), false, chartArea.aded());
		}
		else
		{
			string text5 = ((label.ajdv() == string.Empty) ? StringPool.Lookup(-187824775) : label.ajdv());
			text4 = CellRenderer3.FormatValue(chartArea.adex(), percent, text5, label.ajdx(), chartArea.aded());
		}
		string separator = label.ajdl();
		Font font = label.atob().akvu();
		Color forecolor = label.atob().akvx();
		label.ajdm();
		TextAlignment2 horizontalAlignment = label.ajdn();
		TextAlignment2 verticalAlignment = label.ajdo();
		SizeF sizeF = new SizeF((float)label.atoj(), (float)label.atol());
		// bebl keeps the unrotated layout rectangle, truncated to whole units. The background is
		// painted only when that rectangle has positive width and height.
		label.atob().bebl = new Rectangle((int)layoutRectangle.X, (int)layoutRectangle.Y, (int)layoutRectangle.Width, (int)layoutRectangle.Height);
		if (label.atob().bebl.Width > 0 && label.atob().bebl.Height > 0)
		{
			Rectangle rectangle2 = new Rectangle(label.atob().bebl.X, label.atob().bebl.Y, label.atob().bebl.Width, label.atob().bebl.Height);
			// With a legend key, the background starts after the key and its two InitialDepth
			// gaps.
			if (label.ajdd())
			{
				rectangle2.X += (int)(sizeF.Width + InitialDepth * 2);
				rectangle2.Width -= (int)(sizeF.Width + InitialDepth * 2);
			}
			if (flag)
			{
				// The offsets are truncated to int. With a fractional center, the rotated
				// rectangles can sit up to one unit away from the exact center, e.g. a layout of
				// (100,50,40,20) becomes (-20,-10,40,20).
				rectangle2.X -= (int)num7;
				rectangle2.Y -= (int)num8;
			}
			if (label.ajeh() != 0)
			{
				CellRenderer3.PaintCellBackground(canvas, label, rectangle2);
			}
			else
			{
				label.atob().auww().asub(rectangle2);
				label.atob().auwx().cbll(rectangle2);
			}
		}
		if (flag)
		{
			layoutRectangle.X -= (int)num7;
			layoutRectangle.Y -= (int)num8;
		}
		float num9;
		float num10;
		float num11;
		float num12;
		// Rich-text labels are inset by their own margins, and all others by InitialDepth on each
		// side.
		if (series.knr() == ChartType2.RICH_TEXT)
		{
			num9 = layoutRectangle.X + num;
			num10 = layoutRectangle.Y + num3;
			num11 = layoutRectangle.Width - num - num2;
			num12 = layoutRectangle.Height - num3 - num5;
		}
		else
		{
			num9 = layoutRectangle.X + (float)InitialDepth;
			num10 = layoutRectangle.Y + (float)InitialDepth;
			num11 = layoutRectangle.Width - (float)(2 * InitialDepth);
			num12 = layoutRectangle.Height - (float)(2 * InitialDepth);
		}
		if (label.ajdd())
		{
			// The key is drawn at the top-left inset, and the text box then moves right by the key
			// width plus two InitialDepth gaps.
			RectangleF rect = new RectangleF(layoutRectangle.X + (float)InitialDepth, layoutRectangle.Y + (float)InitialDepth, sizeF.Width, sizeF.Height);
			ChartLayout2.axto(canvas, rect, series, pointIndex);
			num9 += sizeF.Width + (float)(2 * InitialDepth);
			num11 -= sizeF.Width + (float)(2 * InitialDepth);
		}
		// The box is shifted by half the difference between opposite margins, even when the inset
		// above used InitialDepth. Example: left 4 and right 2 move it 1 unit right.
		RectangleF layoutRectangle2 = new RectangleF(num9 + (num - num2) / 2f, num10 + (num3 - num5) / 2f, num11, num12);
		string text = string.Empty;
		if (label.ajep() == null || !label.ajep().qbq)
		{
			label.atob((string)null);
		}
		if (label.ajdy() == null)
		{
			if (label.ajdg())
			{
				text += seriesName;
			}
			if (label.ajdc())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += categoryText;
			}
			if (label.ajdf())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += text3;
			}
			if (label.ajde())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += text4;
			}
			label.atob(text);
			// The number test runs on the joined text, and its result is handed to the layout
			// engine.
			bool isNumber = ExportHelper.IsStrictNumber(text);
			label.ajdz().Clear();
			label.ajdz().bmap(text, label.atob().akvu(), label.atob().akvx(), label.atob().becb(), RangeMode.bfgw, 0.0);
			TextAlignmentSettings alignment = new TextAlignmentSettings();
			alignment.bdch(TextLayoutHelper.ToStringAlignment(label.ajdn()));
			alignment.bdci(TextLayoutHelper.ToStringAlignment(label.ajdo()));
			new TextLayoutEngine3(layoutRectangle2, alignment, label.ajdz(), label.atob().akvu(), isNumber, true)
			{
				styleSource = label.atog(),
				fontUsageSink = chartArea.adfa().bnfe()
			}.Render(canvas, chartArea.rno());
			label.ajdz().Clear();
		}
		else if (label.atoh())
		{
			TextAlignmentSettings alignment2 = new TextAlignmentSettings();
			alignment2.bdch(TextLayoutHelper.ToStringAlignment(label.ajdn()));
			alignment2.bdci(TextLayoutHelper.ToStringAlignment(label.ajdo()));
			new TextLayoutEngine3(layoutRectangle2, alignment2, label.ajdz(), label.atob().akvu(), label.ajea(), true)
			{
				styleSource = label.atog(),
				fontUsageSink = chartArea.adfa().bnfe()
			}.Render(canvas, chartArea.rno());
		}
		else
		{
			text = label.ajdy();
			// Empty custom text draws nothing but still reaches the state restore below.
			if (text != string.Empty)
			{
				if (text.IndexOf(StringPool.Lookup(-188014080)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188014080), seriesName);
				}
				else if (text.IndexOf(StringPool.Lookup(-188014052)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188014052), categoryText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013846)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013846), text3);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013832)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013832), categoryText);
				}
				else if (text.IndexOf(StringPool.Lookup(-188013879)) >= 0)
				{
					text = text.Replace(StringPool.Lookup(-188013879), text3);
				}
				if (flag2 || flag5)
				{
					forecolor = Color.Red;
				}
				// Only this path sets the color directly. The brush and the format are disposed
				// after the single draw call.
				using (StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic))
				using (Brush brush = new SolidBrush(forecolor))
				{
					stringFormat.Alignment = TextLayoutHelper.ToStringAlignment(horizontalAlignment);
					stringFormat.LineAlignment = TextLayoutHelper.ToStringAlignment(verticalAlignment);
					canvas.lpn(text, font, brush, layoutRectangle2, stringFormat);
				}
			}
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Converts the integer rectangle to floats and hands all other arguments unchanged to
	/// DrawRotatedText.
	/// </summary>
	public static void DrawText(Canvas canvas, DataLabel2 curStyle, Rectangle rectF, string curText, int alignGrid, Font curFont, Color curColor, TextAlignment2 curHorAlignment, TextAlignment2 curVerAlignment)
	{
		RectangleF rect = new RectangleF(rectF.X, rectF.Y, rectF.Width, rectF.Height);
		DrawRotatedText(canvas, curStyle, rect, curText, alignGrid, curFont, curColor, curHorAlignment, curVerAlignment);
	}
}
