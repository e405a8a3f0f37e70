/// <summary>
/// Resolves a depth by using the context's explicit depth when one is set and otherwise one more
/// than its current depth, and fetches an expression's NodeCursor from its cache under a fixed key,
/// passing a SourceBinding for GetOrAdd; AsAdapter yields null for non-cursors.
/// </summary>
internal sealed class NodeResolver2
{
	public static readonly string LookupKey = StringTable2.Lookup(-2077774035);

	public static int ResolveDepth(ExpressionContext context)
	{
		BigNumber explicitDepth = context.GetExplicitDepth();
		if (explicitDepth != null)
		{
			return explicitDepth.ToInt32();
		}
		return context.GetCurrentDepth() + 1;
	}

	public static NodeCursor AsAdapter(Cloneable source)
	{
		return source as NodeCursor;
	}

	public static NodeCursor GetAdapter(Expression3 expression)
	{
		return (NodeCursor)expression.GetCache().GetOrAdd(expression, LookupKey, new SourceBinding(expression));
	}

	private sealed class SourceBinding : ICloner
	{
		private readonly Expression3 source;

		internal SourceBinding(Expression3 source)
		{
			this.source = source;
		}
	}
}
