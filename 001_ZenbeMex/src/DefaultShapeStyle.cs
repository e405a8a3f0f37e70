/// <summary>
/// A FilteredSelector preset built from a string-table entry, false, null and ArrayHelper3.ejkw.
/// </summary>
internal sealed class DefaultShapeStyle : FilteredSelector
{
	internal DefaultShapeStyle()
		: base(StringTable2.Lookup(-2076428859), false, null, ArrayHelper3.ejkw)
	{
	}
}
