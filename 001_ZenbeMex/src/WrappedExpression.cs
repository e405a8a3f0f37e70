/// <summary>
/// While layout is pending, builds its result with wfy.esyr from the statement, the source's efzq()
/// and a colour evaluated over the node tree. Otherwise it returns a stroke of the statement from
/// GraphicsPathPainter.
/// </summary>
internal sealed class WrappedExpression : EffectBase3
{
	private readonly ExpressionSource source;

	public WrappedExpression(ExpressionSource switchCaseClause, RenderContext2 scope) : base(scope)
	{
		this.source = switchCaseClause;
	}

	public override GroupShape4 Evaluate(GroupShape4 statement)
	{
		if (this.epah().IsLayoutPending())
		{
			ColorValue @case = this.source.adun().cajk(this.epah().GetNodeTree(), (IPathHolder)null);
			return wfy.esyr(this.epah(), this.epag(statement), this.epag(this.source.efzq()), @case, this.epai());
		}
		return GraphicsPathPainter.CreateStroke(statement, this, this.epah().GetContext());
	}

	internal ExpressionSource GetSource()
	{
		return this.source;
	}
}
