/// <summary>
/// Lays out text as a stack of measured lines. ApplyTabStops breaks the pending items into lines,
/// ResetState sizes the block and trims lines that overflow the height, and ApplyDocument places
/// each line horizontally and vertically. Heights are converted to points by dividing by
/// TextLayoutBase.bims and multiplying by 72.
/// </summary>
internal sealed class TextLineLayout : TextLineComposer
{
	[ToggleAttribute(true)]
	protected override void ApplyTabStops(double[] a)
	{
		// The indent is converted from points and taken off the width, twice when the end is
		// distributed.
		float num = binc.vcn() * TextLayoutBase.bims / 72f;
		float num2 = bimu - num;
		if (TextLayoutBase.HasDistributedEnd(binc.vcp()))
		{
			num2 -= num;
		}
		// The loop ends only because MeasureLine consumes the pending items; the first line is
		// flagged by the list being empty.
		while (binc.vdk().Count > 0)
		{
			TextLayoutEngine line = new TextLayoutEngine(bina.Count == 0, binf, num2, AvailableHeight, binc, bine, a);
			line.MeasureLine();
			bina.Add(line);
		}
	}

	protected override void ResetState()
	{
		// OffsetX becomes the widest line and OffsetY the total spacing. When vcj is set and the
		// limit is passed, lines from i onward are removed. With a limit of 30 and spacings of 12
		// each, the third line reaches 36, so OffsetY goes back to 24 and two lines remain; a
		// first line that overflows is still kept.
		float num = AvailableHeight / TextLayoutBase.bims * 72f;
		int i;
		for (i = 0; i < bina.Count; i++)
		{
			FontMetricsBase metrics = (FontMetricsBase)bina[i];
			if (OffsetX < metrics.MaxWidth)
			{
				OffsetX = metrics.MaxWidth;
			}
			OffsetY += metrics.Spacing;
			if (binc.vcj && OffsetY > num)
			{
				if (i != 0)
				{
					OffsetY -= metrics.Spacing;
				}
				else
				{
					i++;
				}
				break;
			}
		}
		if (binc.vcj && i < bina.Count)
		{
			bina.RemoveRange(i, bina.Count - i);
		}
	}

	protected override float MeasureSpan(double a, float b)
	{
		return TextLayoutBase.MeasureHeight(a, b);
	}

	protected override void ApplyDocument(LayoutContext a)
	{
		float num = 0f;
		float num2 = 0f;
		float num4 = 0f;
		OffsetX += a.vcn();
		if (bimy == Alignment8.Distributed)
		{
			// Vertical distribution spreads the spare height across the gaps. With a limit of 100,
			// OffsetY of 40 and 4 lines, each gap gains (100 - 40 - 2) / 3, about 19.3; a single
			// line is centred with half the spare instead.
			float num3 = AvailableHeight / TextLayoutBase.bims * 72f;
			if (bina.Count > 1)
			{
				num4 = (num3 - OffsetY - 2f) / (float)(bina.Count - 1);
			}
			else if (bina.Count == 1)
			{
				num += (num3 - OffsetY - 2f) / 2f;
			}
			OffsetY = num3;
		}
		num2 = num;
		// Lines are walked from last to first, and each MinWidth is reduced by an offset that
		// grows by that line's spacing plus the extra gap.
		for (int num5 = bina.Count - 1; num5 >= 0; num5--)
		{
			FontMetricsBase metrics = (FontMetricsBase)bina[num5];
			metrics.MinWidth -= num2;
			num2 += metrics.Spacing + num4;
			switch (TextAlignment)
			{
			case Alignment8.Left:
				metrics.blse = a.vcn();
				break;
			case Alignment8.Right:
				if (bind)
				{
					metrics.blse = 0f;
				}
				else
				{
					metrics.blse = OffsetX - metrics.MaxWidth - a.vcn();
				}
				break;
			case Alignment8.CenterAcross:
			case Alignment8.Center:
				metrics.blse = (OffsetX - metrics.MaxWidth) / 2f;
				break;
			case Alignment8.Justify:
				metrics.blse = 1f;
				OffsetX = bimu / TextLayoutBase.bims * 72f;
				if (metrics.blsa.Count >= 2 && !metrics.Visible)
				{
					metrics.Tracking = (OffsetX - 2f - metrics.MaxWidth) / (float)(metrics.blsa.Count - 1);
				}
				// The last line gets no extra tracking unless it is negative.
				if (metrics.Tracking >= 0f && num5 == bina.Count - 1)
				{
					metrics.Tracking = 0f;
				}
				break;
			case Alignment8.Distributed:
				metrics.blse = 1f;
				OffsetX = bimu / TextLayoutBase.bims * 72f;
				if (metrics.blsa.Count >= 2)
				{
					metrics.Tracking = (OffsetX - 2f - metrics.MaxWidth) / (float)(metrics.blsa.Count - 1);
				}
				else if (metrics.blsa.Count == 1)
				{
					metrics.blse = (OffsetX - metrics.MaxWidth) / 2f;
				}
				// Negative tracking is clamped to 0, and a single item is centred instead of
				// spread.
				if (metrics.Tracking < 0f)
				{
					metrics.Tracking = 0f;
				}
				break;
			}
		}
	}

	protected override void PrepareDocument(LayoutContext a)
	{
	}
}
