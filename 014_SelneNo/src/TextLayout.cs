/*
 * Breaks a list of laid-out runs into lines that fit a width, then places each run. WrapLines cuts
 * the runs into segments at blanks where wrapping is allowed, and at style-run changes where it is
 * barred. It then packs the segments greedily into lines, splitting any segment too wide for a
 * line alone. LayoutText aligns each wrapped line and stacks the lines by their tallest run times
 * the line spacing. MeasureBounds repeats that walk to report the total size without moving
 * anything.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class TextLayout
{
	private List<LineLayout> items;

	private RunLengthIndex styles;

	/// <summary>
	/// Added to a list position to get the index used for style-run lookups.
	/// </summary>
	private int offset;

	public TextLayout(List<LineLayout> items, RunLengthIndex styles, int offset = 0)
	{
		this.items = items;
		this.styles = styles;
		this.offset = offset;
	}

	/// <summary>
	/// A width of zero or less returns at once, leaving every origin untouched.
	/// </summary>
	public void LayoutText(Size size, StringAlignment alignment, double lineSpacing)
	{
		if (size.Width <= 0)
		{
			return;
		}
		List<List<LineLayout>> lines = WrapLines(size, 0);
		int top = 0;
		double y = 0.0;
		foreach (List<LineLayout> line in lines)
		{
			int lineHeight = GetMaxLineHeight(line);
			switch (alignment)
			{
			case StringAlignment.Near:
				AlignNear(size, line, 0.0, top);
				break;
			case StringAlignment.Center:
				AlignCenter(size, line, 0.0, top);
				break;
			case StringAlignment.Far:
				AlignFar(size, line, 0.0, top);
				break;
			default:
				throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312869673), alignment, StringDecoder.DecodeString(312869692));
			}
			// The running y stays a double so rounding never accumulates. With line height 15 and
			// spacing 1.5, y becomes 22.5 and Convert.ToInt32 rounds half to even, giving top 22;
			// the next line starts from 45.
			y += lineHeight * lineSpacing;
			top = Convert.ToInt32(y);
		}
	}

	/// <summary>
	/// startWidth is the width already used on the first line. With no positive width, all items
	/// come back as one line in a new list.
	/// </summary>
	public List<List<LineLayout>> WrapLines(Size size, int startWidth)
	{
		if (size.Width <= 0)
		{
			return new List<List<LineLayout>> { new List<LineLayout>(items) };
		}
		List<LineSegment3> segments = SplitIntoSegments(items);
		return BuildLines(segments, size, startWidth);
	}

	public int GetTotalWidth(List<LineLayout> line)
	{
		int width = 0;
		foreach (LineLayout item in line)
		{
			width += item.GetBounds().Width;
		}
		return width;
	}

	/// <summary>
	/// The result is the lowest bottom on the line, counting each item's baseline offset against
	/// the line's tallest total height.
	/// </summary>
	public int ComputeHeight(List<LineLayout> line)
	{
		double height = 0.0;
		double maxHeight = GetMaxTotalHeight(line);
		foreach (LineLayout item in line)
		{
			Rectangle bounds = item.GetBounds();
			height = Math.Max(height, (double)(bounds.Top + bounds.Height + GetBaselineOffset(item, maxHeight)));
		}
		return Convert.ToInt32(height);
	}

	public int GetMaxLineHeight(List<LineLayout> line)
	{
		double height = 0.0;
		foreach (LineLayout item in line)
		{
			height = Math.Max(height, (double)item.GetSize().Height);
		}
		return Convert.ToInt32(height);
	}

	public double GetTotalSpacing(List<LineLayout> line)
	{
		double spacing = 0.0;
		foreach (LineLayout item in line)
		{
			spacing += item.GetIndentWidth() + item.GetSpacing();
		}
		return spacing;
	}

	/// <summary>
	/// The line width is the sum of bounds widths plus any positive gaps. Every line but the last
	/// adds height times lineSpacing, and the last adds only its height. Two lines of height 10
	/// with spacing 2 give 20 + 10 = 30.
	/// </summary>
	public Rectangle MeasureBounds(Size size, double lineSpacing)
	{
		int width = 0;
		int height = 0;
		List<List<LineLayout>> lines = WrapLines(size, 0);
		double y = 0.0;
		for (int i = 0; i < lines.Count; i++)
		{
			List<LineLayout> line = lines[i];
			double lineWidth = GetTotalWidth(line);
			int lineHeight = GetMaxLineHeight(line);
			double spacing = GetTotalSpacing(line);
			if (spacing > 0.0)
			{
				lineWidth += spacing;
			}
			double factor = 1.0;
			if (i < lines.Count - 1)
			{
				factor = lineSpacing;
			}
			y += lineHeight * factor;
			height = Convert.ToInt32(y);
			width = (int)Math.Max((double)width, lineWidth);
		}
		return new Rectangle(0, 0, width, height);
	}

	/// <summary>
	/// Only the items returned by TrimTrailingSegments are positioned. Any other items keep their
	/// previous origins.
	/// </summary>
	private void AlignFar(Size size, List<LineLayout> line, double x, int top)
	{
		List<LineLayout> trimmed = BoundsHelper.TrimTrailingSegments(line);
		double maxHeight = GetMaxTotalHeight(trimmed);
		double lineWidth = GetLineWidth(trimmed);
		int minTop = GetMinTop(trimmed);
		// The slack is clamped at zero, so a line wider than the box starts at the left edge
		// instead of going negative.
		double indent = Math.Max(0.0, size.Width - lineWidth);
		x = 0.0;
		foreach (LineLayout item in trimmed)
		{
			// The gap before an item is added only once x is past zero. The first item, and any
			// item after zero-width ones, therefore starts flush.
			if (x > 0.0)
			{
				x += item.GetIndentWidth() + item.GetSpacing();
			}
			// Vertically, each item is shifted down by its baseline offset and up by the line's
			// smallest top, so the highest bound lands at top.
			item.SetOrigin(new Point((int)(x + indent), top + GetBaselineOffset(item, maxHeight) - minTop));
			x += item.GetBounds().Width;
		}
	}

	private void AlignNear(Size size, List<LineLayout> line, double x, int top)
	{
		List<LineLayout> trimmed = BoundsHelper.TrimTrailingSegments(line);
		double maxHeight = GetMaxTotalHeight(trimmed);
		int minTop = GetMinTop(trimmed);
		x = 0.0;
		foreach (LineLayout item in trimmed)
		{
			if (x > 0.0)
			{
				x += item.GetIndentWidth() + item.GetSpacing();
			}
			item.SetOrigin(new Point((int)x, top + GetBaselineOffset(item, maxHeight) - minTop));
			x += item.GetBounds().Width;
		}
	}

	private void AlignCenter(Size size, List<LineLayout> line, double x, int top)
	{
		List<LineLayout> trimmed = BoundsHelper.TrimTrailingSegments(line);
		double maxHeight = GetMaxTotalHeight(trimmed);
		double lineWidth = GetLineWidth(trimmed);
		int minTop = GetMinTop(trimmed);
		// Half the slack goes on the left. A 60-wide line in a 100-wide box starts at x = 20.
		double indent = Math.Max(0.0, (size.Width - lineWidth) / 2.0);
		x = 0.0;
		foreach (LineLayout item in trimmed)
		{
			if (x > 0.0)
			{
				x += item.GetIndentWidth() + item.GetSpacing();
			}
			item.SetOrigin(new Point((int)(x + indent), top + GetBaselineOffset(item, maxHeight) - minTop));
			x += item.GetBounds().Width;
		}
	}

	/// <summary>
	/// An empty line yields 0, so callers subtract nothing.
	/// </summary>
	private int GetMinTop(List<LineLayout> line)
	{
		if (line.Count <= 0)
		{
			return 0;
		}
		int minTop = line[0].GetBounds().Top;
		foreach (LineLayout item in line)
		{
			minTop = Math.Min(minTop, item.GetBounds().Top);
		}
		return minTop;
	}

	/// <summary>
	/// Unlike the placement loops, this counts the indent and spacing of every item, including the
	/// first.
	/// </summary>
	private double GetLineWidth(List<LineLayout> line)
	{
		double width = 0.0;
		foreach (LineLayout item in line)
		{
			width += item.GetIndentWidth() + item.GetSpacing() + item.GetBounds().Width;
		}
		return width;
	}

	private double GetMaxTotalHeight(List<LineLayout> line)
	{
		double height = 0.0;
		foreach (LineLayout item in line)
		{
			height = Math.Max(height, item.GetTotalHeight());
		}
		return height;
	}

	/// <summary>
	/// Shorter items are pushed down so that their bottoms align with the tallest. With a top of 2,
	/// a max height of 20 and an item height of 14, the offset is 2 + 6 = 8.
	/// </summary>
	private int GetBaselineOffset(LineLayout item, double maxHeight)
	{
		return item.GetBounds().Top + Convert.ToInt32(maxHeight - item.GetTotalHeight());
	}

	private List<LineSegment3> SplitIntoSegments(List<LineLayout> source)
	{
		List<LineLayout> list = new List<LineLayout>(source);
		List<LineSegment3> segments = new List<LineSegment3>();
		int start = 0;
		for (int i = 0; i < list.Count; i++)
		{
			// Blanks already absorbed into the previous segment are skipped here.
			if (i >= start)
			{
				int index = offset + i;
				if (BoundsHelper.IsBlankSegment(list[i]) && IsWrapAllowed(index))
				{
					// Following blanks join this segment, which is marked breakable. For [A, " ",
					// " ", B], the first segment is A plus both blanks, and scanning resumes at B.
					int blanks = CountFollowingBlanks(list, i + 1);
					List<LineLayout> range = list.GetRange(start, i - start + blanks + 1);
					segments.Add(new LineSegment3(range, start, true));
					start = i + 1 + blanks;
				}
				else if (!IsWrapAllowed(index) || !IsWrapAllowed(index + 1))
				{
					// Where wrapping is barred at or just after this item, a cut is made only
					// where the style run changes, and that piece is marked unbreakable.
					if (IsStyleBoundary(index))
					{
						List<LineLayout> range2 = list.GetRange(start, i - start + 1);
						segments.Add(new LineSegment3(range2, start, false));
						start = i + 1;
					}
				}
			}
		}
		if (list.Count - start > 0)
		{
			List<LineLayout> rest = list.GetRange(start, list.Count - start);
			// The tail is breakable only if the last item's style permits wrapping.
			segments.Add(new LineSegment3(rest, start, IsWrapAllowed(offset + list.Count - 1)));
		}
		return segments;
	}

	private List<List<LineLayout>> BuildLines(List<LineSegment3> segments, Size size, int startWidth)
	{
		List<List<LineLayout>> lines = new List<List<LineLayout>>();
		float width = startWidth;
		List<LineSegment3> pending = new List<LineSegment3>();
		foreach (LineSegment3 segment in segments)
		{
			// Fitting is tested with the full width, but only GetWidth is added to the running
			// total.
			if (width + segment.GetFullWidth() <= size.Width)
			{
				width += segment.GetWidth();
				pending.Add(segment);
				continue;
			}
			// Flush the pending line and restart with this segment. If it fits alone, keep
			// packing; otherwise it falls through and is split.
			if (pending.Count > 0)
			{
				List<LineLayout> line = LineSegment3.Merge(pending);
				lines.Add(line);
				width = 0f;
				pending.Clear();
				width += segment.GetWidth();
				pending.Add(segment);
				if (width <= size.Width)
				{
					continue;
				}
			}
			// Each piece from Split becomes its own line, and packing restarts from zero width.
			foreach (LineSegment3 part in LineSegment3.Split(segment, size))
			{
				List<LineLayout> line2 = LineSegment3.Merge(new List<LineSegment3> { part });
				lines.Add(line2);
			}
			pending.Clear();
			width = 0f;
		}
		if (pending.Count > 0)
		{
			List<LineLayout> last = LineSegment3.Merge(pending);
			lines.Add(last);
			pending.Clear();
		}
		return lines;
	}

	/// <summary>
	/// Returns how many blanks follow start; if the rest of the list is blank, the remainder is
	/// counted.
	/// </summary>
	private int CountFollowingBlanks(List<LineLayout> list, int start)
	{
		for (int i = start; i < list.Count; i++)
		{
			if (!BoundsHelper.IsBlankSegment(list[i]))
			{
				return i - start;
			}
		}
		return list.Count - start;
	}

	/// <summary>
	/// Positions with no style item allow wrapping, while a style with a shadow forbids it.
	/// </summary>
	private bool IsWrapAllowed(int index)
	{
		if (styles.GetItemForIndex(index) == null)
		{
			return true;
		}
		return !styles.GetItemForIndex(index).GetHasShadow();
	}

	/// <summary>
	/// True when this index and the next fall in different style runs.
	/// </summary>
	private bool IsStyleBoundary(int index)
	{
		return styles.GetRunIndex(index) != styles.GetRunIndex(index + 1);
	}
}
