/// <summary>
/// Passes a LayoutEntity2 to the base cache and reports the sequence number fixed at construction.
/// </summary>
internal sealed class IndexedNode : ChartAxisLayoutCache
{
	private readonly int sequence;

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetSequence()
	{
		return sequence;
	}

	internal IndexedNode(LayoutEntity2 d, int e)
		: base(d)
	{
		sequence = e;
	}
}
