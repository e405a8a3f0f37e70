/// <summary>
/// A style applier whose ApplyCore does nothing, leaving node and sink untouched.
/// </summary>
internal sealed class EmptyHandler : ElementStyleApplier
{
	public EmptyHandler()
	{
	}

	protected override void ApplyCore(INode2 node, RuleSink sink)
	{
	}
}
