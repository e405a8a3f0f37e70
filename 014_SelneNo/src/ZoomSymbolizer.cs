/// <summary>
/// Describes a reader named "rect" for the Zoom property that disallows line breaks. Its static
/// registry, filled once in the static constructor, maps only "width", and that same width value
/// serves as the default style.
/// </summary>
internal sealed class ZoomSymbolizer : TypeNameReader
{
	private static Registry<ValueBase> knownTypes = new Registry<ValueBase>();

	static ZoomSymbolizer()
	{
		knownTypes.ceqf("width", ValueCatalog.StandardProperties.bvjg);
	}

	public override string GetName()
	{
		return "rect";
	}

	public override CssProperty GetKind()
	{
		return CssProperty.Zoom;
	}

	public override bool AllowsLineBreak()
	{
		return false;
	}

	public override ValueBase GetDefaultStyle()
	{
		return ValueCatalog.StandardProperties.bvjg;
	}

	public override Registry<ValueBase> GetKnownTypes()
	{
		return knownTypes;
	}
}
