/// <summary>
/// Describes a constant, keyword-valued style property reported as CssProperty.Cursor. The static
/// constructor fills one shared Registry2 with seventeen entries, each pairing a resource string
/// with a StyleCatalog.Primitives2 value. GetLookupTable hands out that same registry to every
/// caller, so it is built once and shared by all instances. CreateDefault returns fjss, which is
/// also the first value registered. Keyword returns a resource string, and IsConstant always
/// reports true.
/// </summary>
internal sealed class ElementDescriptor : TypedValueReader
{
	private static Registry2<CodedValue> lookup;

	static ElementDescriptor()
	{
		lookup = new Registry2<CodedValue>();
		lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
		lookup.droj(ResourceStrings2.GetString(-923523618), StyleCatalog.Primitives2.fjxb);
		lookup.droj(ResourceStrings2.GetString(-923329222), StyleCatalog.Primitives2.fjxc);
		lookup.droj(ResourceStrings2.GetString(-923523666), StyleCatalog.Primitives2.fjxd);
		lookup.droj(ResourceStrings2.GetString(-923523664), StyleCatalog.Primitives2.fjxe);
		lookup.droj(ResourceStrings2.GetString(-923523707), StyleCatalog.Primitives2.fjxf);
		lookup.droj(ResourceStrings2.GetString(-923523690), StyleCatalog.Primitives2.fjxg);
		lookup.droj(ResourceStrings2.GetString(-923523738), StyleCatalog.Primitives2.fjxh);
		lookup.droj(ResourceStrings2.GetString(-923523722), StyleCatalog.Primitives2.fjxi);
		lookup.droj(ResourceStrings2.GetString(-923523769), StyleCatalog.Primitives2.fjxj);
		lookup.droj(ResourceStrings2.GetString(-923523753), StyleCatalog.Primitives2.fjxk);
		lookup.droj(ResourceStrings2.GetString(-923523801), StyleCatalog.Primitives2.fjxl);
		lookup.droj(ResourceStrings2.GetString(-923523800), StyleCatalog.Primitives2.fjxm);
		lookup.droj(ResourceStrings2.GetString(-923523783), StyleCatalog.Primitives2.fjxn);
		lookup.droj(ResourceStrings2.GetString(-923523826), StyleCatalog.Primitives2.fjxo);
		lookup.droj(ResourceStrings2.GetString(-923523356), StyleCatalog.Primitives2.fjxp);
		lookup.droj(ResourceStrings2.GetString(-923523821), StyleCatalog.Primitives2.fjxq);
	}

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513995);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.Cursor;
	}

	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjss;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookup;
	}
}
