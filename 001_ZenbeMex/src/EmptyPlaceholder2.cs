/// <summary>
/// Selector built from a table-looked-up name, a false flag, null and no values.
/// </summary>
internal sealed class EmptyPlaceholder2 : FilteredSelector
{
	internal EmptyPlaceholder2()
		: base(StringTable2.Lookup(-2076429037), false, null, ArrayHelper3.EmptyValues)
	{
	}
}
