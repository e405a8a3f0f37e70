/// <summary>
/// Chain-context subtable whose name comes from the resource cache.
/// </summary>
internal sealed class HflexCommand : ChainContextSubtable
{
	internal HflexCommand(long offset, int index) : base(offset, index)
	{
	}

	internal override string GetSubtableName()
	{
		return ResourceCache.Lookup(596730564);
	}
}
