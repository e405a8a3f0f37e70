/// <summary>
/// Holds a symbol's text and wildcard flag, reporting NodeKind.Symbol as its frame and the text as
/// its payload. Clone copies both, and the static Wildcard instance is shared.
/// </summary>
internal sealed class SymbolName : ContextBase
{
	internal string Text;

	internal bool IsWildcard;

	internal static SymbolName Wildcard = new SymbolName(StringPool.Lookup(-187763071), true);

	internal SymbolName(string text)
	{
		Text = text;
	}

	internal SymbolName(string text, bool isWildcard)
	{
		Text = text;
		IsWildcard = isWildcard;
	}

	internal override NodeKind CreateFrame()
	{
		return NodeKind.Symbol;
	}

	internal override object GetPayload()
	{
		return Text;
	}

	internal SymbolName Clone()
	{
		return new SymbolName(Text)
		{
			IsWildcard = IsWildcard
		};
	}
}
