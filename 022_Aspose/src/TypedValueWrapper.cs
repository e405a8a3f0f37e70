/// <summary>
/// Component settings whose constructor sets Provider to PixelKind.Custom, holding one callback in
/// a plain Tag property.
/// </summary>
internal sealed class TypedValueWrapper : ComponentSettings
{
	private VariadicCallback<object> tag;

	public TypedValueWrapper(System.Type section)
		: base(section)
	{
		Provider = PixelKind.Custom;
	}

	public VariadicCallback<object> Tag
	{
		get
		{
			return tag;
		}

		set
		{
			tag = value;
		}
	}
}
