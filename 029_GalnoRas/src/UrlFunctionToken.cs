/// <summary>
/// Carries a CSS url token whose badUrl flag selects BadUrlToken instead of UrlToken as its type;
/// ToString wraps the inherited name between two lookup strings.
/// </summary>
internal sealed class UrlFunctionToken : NamedRangeBase
{
	private readonly bool badUrl;

	public UrlFunctionToken(StringSlice slice, bool badUrl, string raw)
		: base(slice, raw)
	{
		this.badUrl = badUrl;
	}

	public override CssTokenType TokenType
	{
		get
		{
			if (!badUrl)
			{
				return CssTokenType.UrlToken;
			}
			return CssTokenType.BadUrlToken;
		}
	}

	public bool IsBadUrl()
	{
		return badUrl;
	}

	public override string ToString()
	{
		return StringTable.Lookup(678475540) + GetName() + StringTable.Lookup(678439669);
	}
}
