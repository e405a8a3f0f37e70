internal sealed partial class PaletteHolder : TypedWrapper
{
	private readonly WeightedOwner palette;

	private readonly MetricsData metrics;

	/// <summary>
	/// Factory that wraps the given coded value in a new holder.
	/// </summary>
	internal static PaletteHolder Create(CodedValue a)
	{
		CodedValue value = a;
		return new PaletteHolder(value);
	}

	public bool IsPaletteMissing()
	{
		PaletteHolder holder = this;
		// True exactly when GetPalette would return null.
		return holder.palette == null;
	}

	public MetricsData GetMetrics()
	{
		PaletteHolder holder = this;
		return holder.metrics;
	}

	public WeightedOwner GetPalette()
	{
		PaletteHolder holder = this;
		return holder.palette;
	}
}
