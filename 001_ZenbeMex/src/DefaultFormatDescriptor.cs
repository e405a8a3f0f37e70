/// <summary>
/// Attribute builder whose four constructor arguments all come from fixed string-table entries.
/// </summary>
internal sealed class DefaultFormatDescriptor : NamedAttributeBuilder
{
	internal DefaultFormatDescriptor() : base(StringTable2.Lookup(-2076428905), StringTable2.Lookup(-2076442581), StringTable2.Lookup(-2076442613), StringTable2.Lookup(-2076442549))
	{
	}

}
