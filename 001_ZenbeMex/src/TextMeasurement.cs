/// <summary>
/// A FieldBase2 that holds a toggle kind, a legend kind, two doubles and a lazily created
/// FlagReader.
/// </summary>
internal sealed class TextMeasurement : FieldBase2
{
	private FlagReader cache;

	private ToggleKind toggle;

	private LegendKind legend;

	/// <summary>
	/// NaN marks the value as not set. Test it with double.IsNaN, because NaN never compares equal
	/// to itself.
	/// </summary>
	private double primaryValue = double.NaN;

	private double secondaryValue = double.NaN;

	public TextMeasurement(StyleIndex styleIndex)
		: base(styleIndex)
	{
	}

	public ToggleKind GetToggle()
	{
		return toggle;
	}

	public void SetToggle(ToggleKind value)
	{
		toggle = value;
	}

	public LegendKind GetLegend()
	{
		return legend;
	}

	public void SetLegend(LegendKind value)
	{
		legend = value;
	}

	public double GetPrimaryValue()
	{
		return primaryValue;
	}

	public void SetPrimaryValue(double value)
	{
		primaryValue = value;
	}

	public double GetSecondaryValue()
	{
		return secondaryValue;
	}

	public void SetSecondaryValue(double value)
	{
		secondaryValue = value;
	}

	public FlagReader GetCache()
	{
		// The reader is built from exfe().eclc() on the first call, and the same instance is
		// returned on every later call.
		if (cache == null)
		{
			cache = new FlagReader(exfe().eclc());
		}
		return cache;
	}
}
