/// <summary>
/// A TitledBase whose title comes from a fixed string-table entry.
/// </summary>
internal sealed class NamedPlaceholder : TitledBase
{
	internal NamedPlaceholder()
		: base(StringTable2.Lookup(-2076440339))
	{
	}
}
