/// <summary>
/// Describes a constant Visibility style property. The keyword comes from a resource string and the
/// default value is StyleCatalog.Primitives2.fjyh. A static table, built once in the type
/// initializer, maps three resource-string names to coded values, and the default is one of them.
/// </summary>
internal sealed class CadEntityDescriptor : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	static CadEntityDescriptor()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923524159), StyleCatalog.Primitives2.fjyh);
		lookupTable.droj(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.fjwn);
		lookupTable.droj(ResourceStrings2.GetString(-923524185), StyleCatalog.Primitives2.fjww);
	}

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923516680);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.Visibility;
	}

	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjyh;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
