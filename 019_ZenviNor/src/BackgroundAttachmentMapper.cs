/// <summary>
/// Maps two keyword strings for background attachment to the shared fixed and scroll values and
/// defaults to scroll. All lookups use one static table that the static constructor builds once.
/// </summary>
internal sealed class BackgroundAttachmentMapper : NamedValueReader2
{
	private static Registry2<CodedValue> lookup;

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923514836);
	}
	public override CssProperty GetValueType()
	{
		return CssProperty.BackgroundAttachment;
	}
	public override bool IsConstant()
	{
		return false;
	}
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Scroll;
	}
	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookup;
	}
	static BackgroundAttachmentMapper()
	{
		lookup = new Registry2<CodedValue>();
		// The table has only these two entries, so any other keyword finds no match in it.
		lookup.Add(ResourceStrings2.GetString(-923362927), StyleCatalog.Primitives2.Fixed);
		lookup.Add(ResourceStrings2.GetString(-923524492), StyleCatalog.Primitives2.Scroll);
	}
}
