/*
 * Holds layout state for one floating table frame and the paragraph given by its bfhj. The
 * constructor takes a snapshot of values from the frame. Adjust must run before GetGap, GetExtent
 * or GetOverlaps are read, since until then they stay zero or false. Commit lays out the
 * paragraphs and justifies when needed. It then links frame and paragraph in both directions and
 * fits the frame's rectangle to its parent.
 */
using System;
using ZenbeMex.Drawing;

internal sealed class FrameLayoutContext
{
	private readonly TableFloatLayout frame;

	private readonly int frameIndex;

	private readonly ParagraphNode3 paragraph;

	private readonly int offset;

	private readonly bool needsJustify;

	private readonly int ordinal;

	private int gap;

	private int extent;

	private bool overlaps;

	internal FrameLayoutContext(TableFloatLayout aFrame, int aOrdinal)
	{
		frame = aFrame;
		frameIndex = aFrame.bfhr().dwtk();
		paragraph = (ParagraphNode3)aFrame.bfhj();
		offset = GetParagraph().TrailingSpace();
		// needsJustify is fixed here, so Commit justifies only when EndsStory was false at
		// construction.
		needsJustify = !GetParagraph().EndsStory();
		ordinal = aOrdinal;
	}

	internal TableFloatLayout GetFrame()
	{
		return frame;
	}

	internal int GetFrameIndex()
	{
		return frameIndex;
	}

	internal ParagraphNode3 GetParagraph()
	{
		return paragraph;
	}

	internal int GetOffset()
	{
		return offset;
	}

	private bool NeedsJustify()
	{
		return needsJustify;
	}

	internal int GetOrdinal()
	{
		return ordinal;
	}

	internal int GetGap()
	{
		return gap;
	}

	private void SetGap(int value)
	{
		gap = value;
	}

	internal int GetExtent()
	{
		return extent;
	}

	private void SetExtent(int value)
	{
		extent = value;
	}

	internal bool GetOverlaps()
	{
		return overlaps;
	}

	private void SetOverlaps(bool value)
	{
		overlaps = value;
	}

	internal void Adjust(int aContextY)
	{
		// Example: frameIndex 10, aContextY 50 and dwti 30 give a gap of 9 and an extent of 20. In
		// row layout with a content top of 40 above dwti's 30, num2 is 10. Unless the vertical
		// position is Paragraph, the extent becomes 10 and the gap min(9, 10) = 9. overlaps needs
		// eeee and num2 below frameIndex.
		int num = GetFrameIndex() - 1;
		int num2;
		int num3 = GetFrame().bfhr().dwti();
		int num4 = aContextY - num3;
		bool flag = false;
		if (GetFrame().IsRowLayout())
		{
			int num5 = GetFrame().GetContentTop();
			if (num3 < num5)
			{
				num2 = aContextY - num5;
				flag = GetFrame().bfhi().dejv().eeee() && num2 < GetFrameIndex();
				if (GetFrame().bfib().ewok() != RelativeVerticalPosition.Paragraph)
				{
					num4 = num2;
					num = Math.Min(num, num2);
				}
			}
		}
		SetGap(num);
		SetExtent(num4);
		SetOverlaps(flag);
	}

	internal void Commit()
	{
		TableLayouter layouter = new TableLayouter();
		ParagraphNode3 framed = (ParagraphNode3)GetFrame().bfhj();
		layouter.LayoutTable(framed);
		// Skips a second LayoutTable when the frame's paragraph is this same paragraph.
		if (framed != GetParagraph())
		{
			layouter.LayoutTable(GetParagraph());
		}
		if (NeedsJustify())
		{
			Justifier.cinm(GetParagraph(), GetOffset(), true);
			LayoutColumn column = (LayoutColumn)framed.GetContainer();
			GetParagraph().dobo().egyv(column.NextLayoutEntry(false));
		}
		GetFrame().bfhk(GetParagraph());
		GetParagraph().falh(GetFrame());
		GetFrame().AdjustRectToParent();
	}
}
