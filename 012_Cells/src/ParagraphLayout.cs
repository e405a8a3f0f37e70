/*
 * Lays out a paragraph inside a cell. BuildLines builds line objects until basn has nothing left.
 * ComputeWidth records the widest line and the total height, and drops overflowing lines when
 * basn.mon is set. ArrangeLines then walks the lines from last to first and sets each line's
 * vertical offset, horizontal start and item spacing from the alignment values. Sizes are
 * converted between units with fvy.basc and 72.
 */
using System;

internal sealed class ParagraphLayout : gep
{
	[dly(true)]
	protected override void BuildLines(double[] columnWidths)
	{
		// The indent is taken off the available width once, and a second time when fvy.batb
		// accepts basn.mot().
		float indent = basn.mor() * fvy.basc / 72f;
		float availableWidth = basf - indent;
		if (fvy.batb(basn.mot()))
		{
			availableWidth -= indent;
		}
		while (basn.mpo().Count > 0)
		{
			// The first line built is flagged by an empty basl; the loop stops only once mpo() is
			// empty.
			irf line = new irf(basl.Count == 0, basq, availableWidth, basg, basn, basp, columnWidths);
			line.odo();
			basl.Add(line);
		}
	}

	protected override void ComputeWidth()
	{
		float maxHeight = basg / fvy.basc * 72f;
		int index = 0;
		while (index < basl.Count)
		{
			gho line = (gho)basl[index];
			if (bash < line.bczm)
			{
				bash = line.bczm;
			}
			basi += line.bczn;
			// On overflow, the first line is always kept with its height counted. Any later line
			// has its height taken back and is cut together with all following lines. For example,
			// heights 10, 10, 10 against a limit of 25 give 30 at the third line, so the total
			// falls back to 20 and two lines remain.
			if (basn.mon && basi > maxHeight)
			{
				if (index == 0)
				{
					index++;
				}
				else
				{
					basi -= line.bczn;
				}
				break;
			}
			index++;
		}
		if (basn.mon && index < basl.Count)
		{
			basl.RemoveRange(index, basl.Count - index);
		}
	}

	protected override float ToPoints(double value, float scale)
	{
		return fvy.batc(value, scale);
	}

	protected override void ArrangeLines(lm margins)
	{
		float offset;
		float startOffset = 0f;
		bash += margins.mor();
		float height;
		float gap = 0f;
		if (basj == CellAlignment.Distributed)
		{
			// Vertically distributed text spreads the free height, less 2, evenly between lines.
			// For example, height 50, text 20 and 3 lines give a gap of 14. A single line is
			// centred instead.
			height = basg / fvy.basc * 72f;
			if (basl.Count > 1)
			{
				gap = (height - basi - 2f) / (float)(basl.Count - 1);
			}
			else if (basl.Count == 1)
			{
				startOffset += (height - basi - 2f) / 2f;
			}
			basi = height;
		}
		offset = startOffset;
		int index = basl.Count - 1;
		while (index >= 0)
		{
			gho line = (gho)basl[index];
			// Each line's bczl is lowered by the heights and gaps of the lines below it, plus
			// startOffset.
			line.bczl -= offset;
			offset += line.bczn + gap;
			switch (bask)
			{
			case CellAlignment.Left:
				line.bczo = margins.mor();
				break;
			case CellAlignment.Right:
				if (baso)
				{
					line.bczo = 0f;
				}
				else
				{
					line.bczo = bash - line.bczm - margins.mor();
				}
				break;
			case CellAlignment.Center:
			case CellAlignment.CenterAcross:
				line.bczo = (bash - line.bczm) / 2f;
				break;
			case CellAlignment.Justify:
				line.bczo = 1f;
				bash = basf / fvy.basc * 72f;
				if (line.bczk.Count >= 2 && !line.bczv)
				{
					line.bczs = (bash - 2f - line.bczm) / (float)(line.bczk.Count - 1);
				}
				// On the last line a non-negative spacing is reset to 0, so only the earlier lines
				// are stretched to full width.
				if (!(line.bczs < 0f) && index == basl.Count - 1)
				{
					line.bczs = 0f;
				}
				break;
			case CellAlignment.Distributed:
				line.bczo = 1f;
				bash = basf / fvy.basc * 72f;
				if (line.bczk.Count >= 2)
				{
					line.bczs = (bash - 2f - line.bczm) / (float)(line.bczk.Count - 1);
				}
				else if (line.bczk.Count == 1)
				{
					line.bczo = (bash - line.bczm) / 2f;
				}
				// A single item is centred, and a negative spacing from overlong content is
				// clamped to 0.
				if (line.bczs < 0f)
				{
					line.bczs = 0f;
				}
				break;
			}
			index--;
		}
	}

	protected override void ResetLayout(lm margins)
	{
	}
}
