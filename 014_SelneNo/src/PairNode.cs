/// <summary>
/// Wraps a style value, built only through Create, and exposes a first and a second length through
/// getters.
/// </summary>
internal sealed class PairNode : StyleValueBase
{
	private CssLength first;
	private CssLength second;
	private PairNode(ValueCodeBase value) : base(value)
	{
	}
	internal static PairNode Create(ValueCodeBase value)
	{
		return new PairNode(value);
	}

	public CssLength GetSecond()
	{
		return this.second;
	}

	public CssLength GetFirst()
	{
		return this.first;
	}
}
