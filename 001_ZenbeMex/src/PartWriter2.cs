/// <summary>
/// Context type that adds nothing to ContextBase beyond forwarding its provider.
/// </summary>
internal sealed class PartWriter2 : ContextBase
{
	public PartWriter2(IResultsProvider provider) : base(provider)
	{
	}
}
