/// <summary>
/// Holds a parsed value, converted once to a CSS length at construction; IsActive is true only when
/// that length is auto.
/// </summary>
internal sealed class ContextNode : ValueNodeBase
{
	private CssLength context;

	private ContextNode(ValueBase value) : base(value)
	{
		context = CssLength.FromCssValueOrKeyword(value);
	}


	internal static ContextNode Create(ValueBase value)
	{
		return new ContextNode(value);
	}


	public bool IsActive()
	{
		return context.IsAuto();
	}


	public CssLength GetContext()
	{
		return this.context;
	}
}
