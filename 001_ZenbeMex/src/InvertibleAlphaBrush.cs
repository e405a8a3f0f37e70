#pragma warning disable 1591

internal sealed class InvertibleAlphaBrush : AdjusterBase, IDirtyTracker
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public InvertibleAlphaBrush()
	{ }

	/// <summary>
	/// Fills with a color at this adjuster's alpha and flips that alpha to its complement when
	/// validated. WriteOpacity writes the rounded alpha as an opacity value.
	/// </summary>
	public override ColorValue2 CreateAlphaFill(ColorValue2 color)
	{
		// The alpha is scaled from 0..1 to 0..255; an alpha of 0.25 gives 63.75, which is then
		// rounded.
		return new ColorValue2(MathUtil.Round(255.0 * GetAlpha()), color);
	}

	public override BlendMode DefaultBlendMode
	{
		get { return BlendMode.Normal; }
	}

	/// <exclude/>
	protected override AdjusterBase CloneInstance()
	{
		return new InvertibleAlphaBrush();
	}

	void IDirtyTracker.Validate()
	{
		// An alpha of 0.3 becomes 0.7, and validating twice restores the original value.
		SetAlpha(1.0 - GetAlpha());
	}

    /// <exclude/>
	public override void WriteOpacity(string source, IDocumentContext2 context)
	{
		double alpha = NumberFormatter2.RoundToPrecision(GetAlpha());
		AdjusterBase.WriteValue(StringTable2.Lookup(-2076800875), source, alpha, context);
	}
}
