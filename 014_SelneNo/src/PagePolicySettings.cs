/// <summary>
/// Describes a non-editable page-policy property whose allowed values come from a table of three
/// keywords. The table is built once in the static constructor and shared by all instances. The
/// default value is the object registered under the first keyword.
/// </summary>
sealed class PagePolicySettings : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	static PagePolicySettings()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312697388), ValueCatalog.StandardProperties.bvtx);
		lookup.ceqf(StringDecoder.DecodeString(312698335), ValueCatalog.StandardProperties.bvtl);
		lookup.ceqf(StringDecoder.DecodeString(312698323), ValueCatalog.StandardProperties.bvmo);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetDisplayName()
	{
		return StringDecoder.DecodeString(312676143);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetCategory()
	{
		return CssProperty.PagePolicy;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEditable()
	{
		return false;
	}

	public override ValueBase GetDefaultValue()
	{
		// The default is the same object stored under the first keyword, so it compares equal to a
		// looked-up value.
		return ValueCatalog.StandardProperties.bvtx;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
