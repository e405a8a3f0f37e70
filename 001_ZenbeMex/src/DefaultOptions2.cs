/// <summary>
/// Builder whose four constructor arguments come from fixed string-table entries.
/// </summary>
internal sealed class DefaultOptions2 : NamedAttributeBuilder
{
	internal DefaultOptions2()
		: base(StringTable2.Lookup(-2076429088), StringTable2.Lookup(-2076442371), StringTable2.Lookup(-2076442415), StringTable2.Lookup(-2076441831))
	{
	}
}
