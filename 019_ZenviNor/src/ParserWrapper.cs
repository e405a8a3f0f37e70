/// <summary>
/// Wraps a CodedValue and, through Create, converts it once to a CssLength; IsAtEnd is true when
/// that length is auto.
/// </summary>
internal sealed class ParserWrapper : TypedWrapper
{
	private readonly CssLength state;

	private ParserWrapper(CodedValue value) : base(value)
	{
		state = CssLength.FromAny(value);
	}

	internal static ParserWrapper Create(CodedValue value)
	{
		return new ParserWrapper(value);
	}

	public CssLength State()
	{
		return state;
	}

	public bool IsAtEnd()
	{
		return state.IsAuto();
	}
}
