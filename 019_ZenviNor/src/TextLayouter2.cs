/*
 * Lays text out into lines for horizontal flow. LayoutLines turns the format flags into wrapping
 * and line-limit choices and fixes the usable area. It then feeds each segment of the text to
 * LineBreaker and moves the area down by the height of the lines produced. The line height used
 * throughout is the GetWeight2 value of the weight block taken from the session cache at
 * construction. LayoutFlattened runs the same layout and joins every segment's lines into one
 * array.
 */
using System;
using System.Collections.Generic;

internal sealed class TextLayouter2
{
	private readonly SessionCache session;

	private readonly WeightBlock weights;

	private readonly bool isHidden;

	private readonly bool isEnabled;

	private readonly bool isExpanded;

	private readonly FormatFlags flags;

	private readonly TrimmingMode trimming;

	private readonly float? spaceBeforeSize;

	public TextLayouter2(SessionCache document, bool isHidden, bool isEnabled, bool isExpanded, FormatFlags options, TrimmingMode trimming, float? spaceBeforeSize)
	{
		session = document;
		weights = document.GetBackendHandle();
		this.isHidden = isHidden;
		this.isEnabled = isEnabled;
		this.isExpanded = isExpanded;
		flags = options;
		this.trimming = trimming;
		this.spaceBeforeSize = spaceBeforeSize;
	}

	public TextRuns[] LayoutLines(string text, FloatRect2 bounds)
	{
		List<TextRuns> result = new List<TextRuns>();
		bool horizontal = (flags & FormatFlags.DirectionVertical) != FormatFlags.DirectionVertical;
		// Vertical direction is not handled and yields an empty array.
		if (!horizontal)
		{
			return result.ToArray();
		}
		ElementKind kind = (flags & FormatFlags.DirectionRightToLeft) == FormatFlags.DirectionRightToLeft ? ElementKind.RightToLeft : ElementKind.LeftToRight;
		bool noWrap = (flags & FormatFlags.NoWrap) == FormatFlags.NoWrap;
		bool lineLimit = (flags & FormatFlags.LineLimit) == FormatFlags.LineLimit;
		bool measureTrailingSpaces = (flags & FormatFlags.MeasureTrailingSpaces) == FormatFlags.MeasureTrailingSpaces;
		FloatRect2 area = new FloatRect2(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
		// A non-positive width means unbounded: both far edges are set very large, and wrapping
		// and the line limit are switched off. A non-positive height only lifts the bottom.
		if (area.Width() <= 0f)
		{
			area.Right = 2.1474836E+09f;
			area.Bottom = 2.1474836E+09f;
			noWrap = true;
			lineLimit = false;
		}
		else if (area.Height() <= 0f)
		{
			area.Bottom = 2.1474836E+09f;
			lineLimit = false;
		}
		// Snaps a bounded height to whole lines, keeping a partial line only if more than a
		// quarter of it fits. With line height 12, a height of 50 gives 4.17 lines and a 2-pixel
		// remainder under 3, so 48 is kept; a height of 55 leaves 7 and grows to 60.
		if (trimming != TrimmingMode.None && area.Bottom < 2.1474836E+09f)
		{
			float lines = area.Height() / weights.GetWeight2();
			int wholeLines = (int)lines;
			if ((lines - wholeLines) * weights.GetWeight2() > 0.25 * weights.GetWeight2())
			{
				area.Bottom = area.Top + (wholeLines + 1) * weights.GetWeight2();
			}
			else
			{
				area.Bottom = area.Top + wholeLines * weights.GetWeight2();
			}
		}
		SceneContext context = new SceneContext();
		context.SetPrimary(weights);
		context.SetSecondary(session);
		context.SetIsEnabled(isEnabled);
		context.SetIsHidden(isHidden);
		context.SetIsReadOnly(measureTrailingSpaces);
		context.SetIsExpanded(isExpanded);
		// Falls back to four times the weight block's GetWeight7 value when no explicit size was
		// given.
		float spacing = spaceBeforeSize.HasValue ? spaceBeforeSize.GetValueOrDefault() : weights.GetWeight7() * 4f;
		foreach (TextRuns runs in new SegmentCollection(new CharSegment2(text), kind))
		{
			if (lineLimit && area.Height() > 0f)
			{
				// Rounds the remaining height down to whole lines, but never below one line.
				int lineCount = Math.Max((int)(area.Height() / weights.GetWeight2()), 1);
				area.Bottom = area.Top + weights.GetWeight2() * lineCount;
			}
			// Stops once earlier segments have used up the area.
			if (area.Height() <= 0f)
			{
				break;
			}
			if (noWrap)
			{
				ItemGroup4 line = LineBreaker.BuildLine(runs, area, context, spacing);
				if (line != null)
				{
					runs.GetRuns().Add(line);
					result.Add(runs);
				}
			}
			else
			{
				List<ItemGroup4> lines = LineBreaker.BuildLines(runs, area, context, spacing);
				if (lines != null && lines.Count > 0)
				{
					runs.GetRuns().AddRange(lines);
					result.Add(runs);
				}
			}
			if (runs.GetRuns().Count > 0)
			{
				// Moves the top down one line height per line added, so the next segment starts
				// below and the remaining height shrinks.
				area = new FloatRect2(area.Left, area.Top + runs.GetRuns().Count * weights.GetWeight2(), area.Right, area.Bottom);
			}
		}
		return result.ToArray();
	}

	public ItemGroup4[] LayoutFlattened(string text, FloatRect2 bounds)
	{
		List<ItemGroup4> list = new List<ItemGroup4>();
		TextRuns[] array = LayoutLines(text, bounds);
		foreach (TextRuns runs in array)
		{
			// Keeps segment order, so lines appear in the top-to-bottom order they were laid out.
			list.AddRange(runs.GetRuns());
		}
		return list.ToArray();
	}
}
