internal sealed partial class GridColumnReader : StyleBase
{
	internal static GridColumnReader Create(ComponentRegistry registry)
	{
		return new GridColumnReader(registry);
	}

	/// <summary>
	/// Reads GridColumnspan and casts its value to int.
	/// </summary>
	public int GetColumnSpan()
	{
		return (int)GetPropertyValue(CssProperty.GridColumnspan).GetValue();
	}

	/// <summary>
	/// Returns the GridColumnsizing value directly as a CssLength.
	/// </summary>
	public CssLength GetColumnSizing()
	{
		return GetPropertyValue(CssProperty.GridColumnsizing);
	}
}
