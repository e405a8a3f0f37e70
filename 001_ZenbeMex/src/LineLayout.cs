/*
 * Places layout elements on a line box that reports it cannot break inside. When the current line
 * can neither take nor force an element, a replacement line as tall as the element needs is built.
 * The old line's elements are placed on it again, and placement is retried.
 */
using System;
using System.Drawing;

internal sealed class LineLayout : LayoutBase6
{
	public LineLayout(SizeF size, FlagKind2 keepNextLine, LayoutOptions5 distanceToWrapTextRun, float minParagraphHeight)
		: base(size, keepNextLine, distanceToWrapTextRun, minParagraphHeight)
	{
	}

	public override bool CanBreakInside()
	{
		return false;
	}

	public override void PlaceElement(LayoutElement3 newElement)
	{
		while (!CurrentLine().TryPlace(newElement) && !CurrentLine().ForcePlace(newElement))
		{
			float leastRowHeight = GetRequiredHeight(newElement);
			CurrentLine(RebuildLine(leastRowHeight));
		}
	}

	private float GetRequiredHeight(LayoutElement3 element)
	{
		float num = CurrentLine().MeasureHeight(element);
		float num2 = CurrentLine().GetMinHeight(element);
		float num3 = CurrentLine().GetMinRowHeight();
		// Example: a measured height of 12 and a minimum of 10 give 12. A minimum row height of 15
		// raises it to 15, while 0 or less is ignored.
		float num4 = Math.Max(num, num2);
		if (num3 > 0f)
		{
			num4 = Math.Max(num4, num3);
		}
		return num4;
	}

	private LineBox2 RebuildLine(float currentRowHeight)
	{
		LineBox2 line = new LineBox2(CurrentLine().GetWidth(), currentRowHeight, CurrentLine().GetFlags(), CurrentLine().GetOptions(), MinParagraphHeight());
		line.Reset();
		foreach (LayoutElement3 element in CurrentLine().GetElements())
		{
			if (!line.TryPlace(element))
			{
				line.ForcePlace(element);
			}
		}
		return line;
	}
}
