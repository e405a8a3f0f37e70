/*
 * Breaks table text elements into lines within a width and positions them. SplitIntoLines merges
 * consecutive elements into runs using per-column wrap entries counted from columnOffset.
 * BuildLines then packs those runs greedily into lines and splits any run wider than a line.
 * Arrange aligns each line near, centered or far and moves down by the tallest element times the
 * line spacing, setting each element's location. Measure sums the same line heights for the
 * bounding rectangle, but applies no spacing to the last line.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValueAttribute]
internal sealed class TableLayout
{
	private List<TextLayout6> elements;

	private IndexedEntryTable columnInfo;

	private int columnOffset;

	public TableLayout(List<TextLayout6> layoutElements, IndexedEntryTable columnMetaInfo, int startColumn = 0)
	{
		elements = layoutElements;
		columnInfo = columnMetaInfo;
		columnOffset = startColumn;
	}

	public void Arrange(Size size, AlignmentKind4 justification, double lineSpace)
	{
		// A non-positive width leaves every element's location unchanged.
		if (size.Width <= 0)
		{
			return;
		}
		List<List<TextLayout6>> obj = SplitIntoLines(size, 0);
		int num = 0;
		double num2 = 0.0;
		List<List<TextLayout6>>.Enumerator enumerator = obj.GetEnumerator();
		while (enumerator.MoveNext())
		{
			List<TextLayout6> current = enumerator.Current;
			int rawValue = GetMaxHeight(current);
			switch (justification)
			{
			case AlignmentKind4.Near:
				AlignNear(size, current, 0.0, num);
				break;
			case AlignmentKind4.Center:
				AlignCenter(size, current, 0.0, num);
				break;
			case AlignmentKind4.Far:
				AlignFar(size, current, 0.0, num);
				break;
			default:
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923772461), justification, ResourceStrings2.GetString(-923772456));
			}
			// Line tops accumulate as doubles and are rounded per line, so heights 10 and 10 at
			// spacing 1.5 place lines at 0 and 15.
			num2 += (double)rawValue * lineSpace;
			num = Convert.ToInt32(num2);
		}
	}

	public List<List<TextLayout6>> SplitIntoLines(Size size, int columnWidthCorrection)
	{
		// With no usable width, all elements form one line, without merging.
		if (size.Width <= 0)
		{
			return new List<List<TextLayout6>>
			{
				new List<TextLayout6>(elements)
			};
		}
		List<TextLayoutRun> mergedLayoutElements = MergeElements(elements);
		return BuildLines(mergedLayoutElements, size, columnWidthCorrection);
	}

	public int GetTotalWidth(List<TextLayout6> layoutElements)
	{
		TextLayout6[] array = layoutElements.ToArray();
		int num = 0;
		TextLayout6[] array2 = array;
		foreach (TextLayout6 element in array2)
		{
			num += element.GetBounds().Width;
		}
		return num;
	}

	public int GetTotalHeight(List<TextLayout6> layoutElements)
	{
		double num = 0.0;
		double num2 = GetLineBase(layoutElements);
		foreach (TextLayout6 element in layoutElements)
		{
			// Each element's bottom includes its baseline offset; the largest bottom is rounded to
			// an int.
			num = Math.Max(num, element.GetBounds().Top + element.GetBounds().Height + GetBaselineOffset(element, num2));
		}
		return Convert.ToInt32(num);
	}

	public int GetMaxHeight(List<TextLayout6> layoutElements)
	{
		double num = 0.0;
		TextLayout6[] array = layoutElements.ToArray();
		foreach (TextLayout6 element in array)
		{
			num = Math.Max(num, element.GetSize().Height);
		}
		return Convert.ToInt32(num);
	}

	public double GetTotalSpacing(List<TextLayout6> layoutElements)
	{
		double num = 0.0;
		TextLayout6[] array = layoutElements.ToArray();
		foreach (TextLayout6 element in array)
		{
			num += element.GetIndent() + element.GetSpacing();
		}
		return num;
	}

	public Rectangle Measure(Size size, double lineSpace)
	{
		int num = 0;
		List<List<TextLayout6>> list = SplitIntoLines(size, 0);
		double num2 = 0.0;
		int num6 = 0;
		for (int i = 0; i < list.Count; i++)
		{
			List<TextLayout6> list2 = list[i];
			double num3 = GetTotalWidth(list2);
			double num4 = GetTotalSpacing(list2);
			if (num4 > 0.0)
			{
				num3 += num4;
			}
			double num5 = 1.0;
			// Spacing scales every line but the last, so two 10-high lines at 1.5 measure 25 high.
			if (i < list.Count - 1)
			{
				num5 = lineSpace;
			}
			num2 += (double)GetMaxHeight(list2) * num5;
			num6 = Convert.ToInt32(num2);
			// Width is the widest line, counting element widths plus any positive total of indents
			// and spacings.
			num = (int)Math.Max(num, num3);
		}
		int num7 = num6;
		return new Rectangle(0, 0, num, num7);
	}

	private void AlignFar(Size layoutSize, List<TextLayout6> lineBuffer, double dx, int y)
	{
		List<TextLayout6> obj = RenderBoundsHelper.TrimTrailing(lineBuffer);
		double num = GetLineBase(obj);
		double num2 = GetLineExtent(obj);
		int num3 = GetTopOffset(obj);
		// The offset places the line's extent, indents and spacings included, at the right edge; a
		// line wider than the layout starts at 0.
		double num4 = Math.Max(0.0, (double)layoutSize.Width - num2);
		dx = 0.0;
		foreach (TextLayout6 item in obj)
		{
			// The test is on dx, so indent and spacing are skipped until some nonzero width has
			// been placed on the line.
			if (dx > 0.0)
			{
				dx += item.GetIndent() + item.GetSpacing();
			}
			// Vertical position is the line top plus the element's baseline offset, minus the
			// smallest Top in the line, so the highest element sits at y.
			item.SetLocation(new Point((int)(dx + num4), y + GetBaselineOffset(item, num) - num3));
			dx += (double)item.GetBounds().Width;
		}
	}

	private void AlignNear(Size layoutSize, List<TextLayout6> lineBuffer, double dx, int y)
	{
		List<TextLayout6> obj = RenderBoundsHelper.TrimTrailing(lineBuffer);
		double num = GetLineBase(obj);
		int num2 = GetTopOffset(obj);
		dx = 0.0;
		foreach (TextLayout6 item in obj)
		{
			if (dx > 0.0)
			{
				dx += item.GetIndent() + item.GetSpacing();
			}
			item.SetLocation(new Point((int)dx, y + GetBaselineOffset(item, num) - num2));
			dx += (double)item.GetBounds().Width;
		}
	}

	private void AlignCenter(Size layoutSize, List<TextLayout6> lineBuffer, double dx, int y)
	{
		List<TextLayout6> obj = RenderBoundsHelper.TrimTrailing(lineBuffer);
		double num = GetLineBase(obj);
		double num2 = GetLineExtent(obj);
		int num3 = GetTopOffset(obj);
		// Half the free width goes on the left; an overflowing line starts at 0.
		double num4 = Math.Max(0.0, ((double)layoutSize.Width - num2) / 2.0);
		dx = 0.0;
		foreach (TextLayout6 item in obj)
		{
			if (dx > 0.0)
			{
				dx += item.GetIndent() + item.GetSpacing();
			}
			item.SetLocation(new Point((int)(dx + num4), y + GetBaselineOffset(item, num) - num3));
			dx += (double)item.GetBounds().Width;
		}
	}

	private int GetTopOffset(List<TextLayout6> lineBuffer)
	{
		if (lineBuffer.Count <= 0)
		{
			return 0;
		}
		// Starts from the first element's Top and then takes the minimum Top across all elements.
		int num = lineBuffer[0].GetBounds().Top;
		foreach (TextLayout6 item in lineBuffer)
		{
			int num2 = num;
			Rectangle rectangle = item.GetBounds();
			num = Math.Min(num2, rectangle.Top);
		}
		return num;
	}

	private double GetLineExtent(List<TextLayout6> lineBuffer)
	{
		double num = 0.0;
		foreach (TextLayout6 element in lineBuffer)
		{
			num += element.GetIndent() + element.GetSpacing() + (double)element.GetBounds().Width;
		}
		return num;
	}

	private double GetLineBase(List<TextLayout6> lineBuffer)
	{
		double num = 0.0;
		foreach (TextLayout6 element in lineBuffer)
		{
			// The line base is the largest padded height, or 0 for an empty line.
			num = Math.Max(num, element.GetHeightWithPadding());
		}
		return num;
	}

	private int GetBaselineOffset(TextLayout6 layoutElement, double lineBase)
	{
		// Moves an element down by how much shorter it is than the line base, aligning bottoms:
		// base 20, padded height 14 and Top 2 give 8.
		return layoutElement.GetBounds().Top + Convert.ToInt32(lineBase - (double)layoutElement.GetHeightWithPadding());
	}

	private List<TextLayoutRun> MergeElements(List<TextLayout6> layoutElements)
	{
		// A blank in a non-wrapping column closes a run from the last cut through itself and the
		// blanks after it, flagged true. For elements A, blank, blank, B with no wrapping, that
		// gives the runs A-blank-blank and then B.
		List<TextLayout6> list = new List<TextLayout6>(layoutElements);
		List<TextLayoutRun> list2 = new List<TextLayoutRun>();
		int num = 0;
		for (int i = 0; i < list.Count; i++)
		{
			// Skips blanks already absorbed into the previous run.
			if (i < num)
			{
				continue;
			}
			int num2 = columnOffset + i;
			if (RenderBoundsHelper.IsBlank(list[i]) && IsNotWrapped(num2))
			{
				int num3 = CountBlank(list, i + 1);
				List<TextLayout6> layoutElements2 = list.GetRange(num, i - num + num3 + 1);
				list2.Add(new TextLayoutRun(layoutElements2, num, true));
				num = i + 1 + num3;
			}
			else if (!IsNotWrapped(num2) || !IsNotWrapped(num2 + 1))
			{
				if (IsColumnBoundary(num2))
				{
					List<TextLayout6> layoutElements3 = list.GetRange(num, i - num + 1);
					list2.Add(new TextLayoutRun(layoutElements3, num, false));
					num = i + 1;
				}
			}
		}
		if (list.Count - num > 0)
		{
			List<TextLayout6> layoutElements4 = list.GetRange(num, list.Count - num);
			// Remaining elements form the final run, flagged by the wrap state of the last column.
			list2.Add(new TextLayoutRun(layoutElements4, num, IsNotWrapped(columnOffset + list.Count - 1)));
		}
		return list2;
	}

	private List<List<TextLayout6>> BuildLines(List<TextLayoutRun> mergedLayoutElements, Size size, int columnWidthCorrection)
	{
		List<List<TextLayout6>> list = new List<List<TextLayout6>>();
		// columnWidthCorrection seeds only the first line's used width; later lines start from 0.
		float num = columnWidthCorrection;
		List<TextLayoutRun> list2 = new List<TextLayoutRun>();
		foreach (TextLayoutRun mergedLayoutElement in mergedLayoutElements)
		{
			// A run is accepted if its trailing width fits after the width used so far, but the
			// used width then grows by its full width.
			if (num + mergedLayoutElement.GetTrailingWidth() <= (float)size.Width)
			{
				num += mergedLayoutElement.GetWidth();
				list2.Add(mergedLayoutElement);
				continue;
			}
			// A run that doesn't fit closes the pending line and starts a new one. If it alone is
			// still wider than the layout, or nothing was pending, SplitLines cuts it into lines
			// of its own.
			if (list2.Count > 0)
			{
				List<TextLayout6> collection = TextLayoutRun.FlattenItems(list2);
				list.Add(collection);
				num = 0f;
				list2.Clear();
				num += mergedLayoutElement.GetWidth();
				list2.Add(mergedLayoutElement);
				if (!(num > (float)size.Width))
				{
					continue;
				}
			}
			foreach (TextLayoutRun item in TextLayoutRun.SplitLines(mergedLayoutElement, size))
			{
				List<TextLayout6> collection2 = TextLayoutRun.FlattenItems(new List<TextLayoutRun> { item });
				list.Add(collection2);
			}
			list2.Clear();
			num = 0f;
		}
		if (list2.Count > 0)
		{
			List<TextLayout6> collection3 = TextLayoutRun.FlattenItems(list2);
			list.Add(collection3);
			list2.Clear();
		}
		return list;
	}

	private int CountBlank(List<TextLayout6> layoutElements, int i)
	{
		for (int j = i; j < layoutElements.Count; j++)
		{
			if (!RenderBoundsHelper.IsBlank(layoutElements[j]))
			{
				return j - i;
			}
		}
		// Counts blanks from i up to the first non-blank, or to the end if all are blank.
		return layoutElements.Count - i;
	}

	private bool IsNotWrapped(int i)
	{
		// A column with no entry counts as not wrapping.
		if (columnInfo.GetEntry(i) == null)
		{
			return true;
		}
		return !columnInfo.GetEntry(i).GetWrap();
	}

	private bool IsColumnBoundary(int i)
	{
		// i is a boundary when columnInfo maps i and i + 1 to different indices.
		return columnInfo.FindIndex(i) != columnInfo.FindIndex(i + 1);
	}
}
