/// <summary>
/// Fills children with one ItemPairMatcher per entry of cejo.fils(), keeping their order. Each
/// entry must report element size 2 and be a ChunkData. A size-2 entry of another type raises
/// DwfFormatException, any other size raises ChildTypeException, and filling stops at the first
/// failure.
/// </summary>
internal sealed class ChildrenBuilder : SelectableFilter
{
    protected override void EnsureChildren()
    {
        children = new IMatcher[cejo.fils().Count];
        for (int i = 0; i < cejo.fils().Count; i++)
        {
            ChunkData chunk = null;
            if (cejo.fils()[i].GetElementSize() == 2)
            {
                chunk = (object)cejo.fils()[i] as ChunkData;
                if (chunk == null)
                {
                    throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), cejo.filp()));
                }
                children[i] = new ItemPairMatcher(chunk, cejo);
                continue;
            }
            throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923716431), cejo.filp(), cejo.fils()[i].GetElementSize()));
        }
    }
}
