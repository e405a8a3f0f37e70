/// <summary>
/// Wraps a CSS value and converts it once, at construction, to a CssLength; instances come only
/// from Create.
/// </summary>
internal sealed class ProfileHolder2 : ValueNodeBase
{
	private readonly CssLength profile;

	private ProfileHolder2(ValueBase value)
		: base(value)
	{
		profile = CssLength.FromCssValueOrKeyword(value);
	}

	internal static ProfileHolder2 Create(ValueBase value)
	{
		return new ProfileHolder2(value);
	}

	public CssLength GetProfile()
	{
		return profile;
	}
}
