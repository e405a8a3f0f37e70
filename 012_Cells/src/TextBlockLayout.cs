/*
 * Positions the lines of a text block using totals gathered by ResetState. ResetState adds each
 * line's MaxWidth into OffsetX and raises OffsetY to the largest Spacing. ApplyDocument then
 * places lines leftward from OffsetX, setting each line's blse position and a MinWidth chosen by
 * the bimy alignment, plus a Tracking gap for justified and distributed layouts.
 */
using System.Drawing.Imaging;

internal abstract class TextBlockLayout : TextLayoutBase
{
	protected override void ApplyDocument(LayoutContext context)
	{
		this.OffsetY += context.vcn();
		var num = 0f;
		// When the alignment is Justify and the lines are narrower than bimu scaled by 72 / bims,
		// the leftover is split into equal gaps between lines. For example, 30 left over across 4
		// lines gives 10 per gap. OffsetX becomes the full width even for a single line.
		var num2 = this.bimu * 72f / TextLayoutBase.bims;
		if (this.TextAlignment == Alignment8.Justify && this.OffsetX < num2)
		{
			if (this.bina.Count > 1)
			{
				num = (num2 - this.OffsetX) / (float)(this.bina.Count - 1);
			}
			this.OffsetX = num2;
		}
		var position = this.OffsetX;
		// Each line's blse is the running position minus its MaxWidth, and the gap is subtracted
		// again before the next line.
		for (var i = 0; i < this.bina.Count; i++)
		{
			var line = (FontMetricsBase)this.bina[i];
			position -= line.MaxWidth;
			line.blse = position;
			position -= num;
			switch (this.bimy)
			{
			case Alignment8.Top:
				line.MinWidth = -this.OffsetY + context.vcn();
				break;
			case Alignment8.CenterAcross:
			case Alignment8.Center:
				line.MinWidth = -this.OffsetY + (this.OffsetY - line.Spacing) / 2f;
				break;
			case Alignment8.Bottom:
				if (this.bind)
				{
					line.MinWidth = -this.OffsetY;
				}
				else
				{
					line.MinWidth = -line.Spacing - context.vcn();
				}
				break;
			// Justify and Distributed replace OffsetY with the scaled available height. Justify
			// spreads the free height across the line's blsa items unless the line is Visible, and
			// clears a non-negative Tracking on the last line.
			case Alignment8.Justify:
				this.OffsetY = this.AvailableHeight * 72f / TextLayoutBase.bims;
				line.MinWidth = -this.OffsetY;
				if (line.blsa.Count >= 2 && !line.Visible)
				{
					line.Tracking = (this.OffsetY - line.Spacing) / (float)(line.blsa.Count - 1);
				}
				if (line.Tracking >= 0f && i == this.bina.Count - 1)
				{
					line.Tracking = 0f;
				}
				break;
			case Alignment8.Distributed:
				this.OffsetY = this.AvailableHeight * 72f / TextLayoutBase.bims;
				line.MinWidth = -this.OffsetY + context.vcn();
				if (line.blsa.Count >= 2)
				{
					// With OffsetY 100, vcn 5, Spacing 40 and 3 items, Tracking is (100 - 10 - 40)
					// / 2 = 25, or / 4 = 12.5 in the alternate style. A single item is centered
					// instead.
					var num3 = this.UsesAlternateStyle() ? (line.blsa.Count + 1) : (line.blsa.Count - 1);
					line.Tracking = (this.OffsetY - 2f * context.vcn() - line.Spacing) / (float)num3;
				}
				else if (line.blsa.Count == 1)
				{
					line.MinWidth = -this.OffsetY + (this.OffsetY - line.Spacing) / 2f;
				}
				break;
			default:
				line.MinWidth = -this.OffsetY + context.vcn();
				break;
			}
		}
	}

	/// <summary>
	/// OffsetX ends as the sum of all MaxWidths added to its current value, and OffsetY ends as the
	/// larger of its current value and every Spacing.
	/// </summary>
	protected override void ResetState()
	{
		var enumerator = this.bina.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var line = (FontMetricsBase)enumerator.Current;
			if (this.OffsetY < line.Spacing)
			{
				this.OffsetY = line.Spacing;
			}
			this.OffsetX += line.MaxWidth;
		}
	}
}
