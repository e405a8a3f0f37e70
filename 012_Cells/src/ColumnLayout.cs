/// <summary>
/// Column layout built on the aligned-line base with a scale of 1 and two tab stops of 1.0. When
/// the context's vcp chain matches a pooled string and the alignment is Bottom, the constructor
/// adds 144 / bims to OffsetY. ApplyTabStops turns the context's pending vdk entries into measured
/// ValueReader2 lines and appends them to bina. Span sizes are measured as heights, and ApplyFormat
/// does nothing.
/// </summary>
internal sealed class ColumnLayout : AlignedLineLayout
{
	internal ColumnLayout(LayoutContext context, float width, float height) : base(context, width, height, 1f, DefaultTabStops())
	{
		if (context.vcp() != null && context.vcp().bmkp().tjc() == StringPool.Lookup(-188080587) && this.bimy == Alignment8.Bottom)
		{
			this.OffsetY += 144f / TextLayoutBase.bims;
		}
	}

	private static double[] DefaultTabStops()
	{
		return new double[]
		{
			1.0,
			1.0
		};
	}

	[ToggleAttribute(true)]
	protected override void ApplyTabStops(double[] tabStops)
	{
		// Scales vcn by bims / 72, so vcn 9 with bims 96 gives a margin of 12.
		float margin = this.binc.vcn() * TextLayoutBase.bims / 72f;
		float value = this.bimu - margin;
		// When HasDistributedEnd holds, the margin is subtracted a second time: with bimu 200 and
		// margin 12 the width is 176 instead of 188.
		if (TextLayoutBase.HasDistributedEnd(this.binc.vcp()))
		{
			value -= margin;
		}
		// The loop ends only if building and measuring a line removes entries from vdk.
		while (this.binc.vdk().Count > 0)
		{
			// The first argument is true only for the first line, while bina is still empty.
			ValueReader2 line = new ValueReader2(this.bina.Count == 0, this.binf, value, this.AvailableHeight, this.binc, this.bine, tabStops);
			line.MeasureLine();
			this.bina.Add(line);
		}
	}

	protected override float MeasureSpan(double size, float scale)
	{
		return TextLayoutBase.MeasureHeight(size, scale);
	}

	[ToggleAttribute(true)]
	internal override void ApplyFormat(DrawingGroup format)
	{
	}
}
