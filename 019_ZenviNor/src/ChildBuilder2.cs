/// <summary>
/// Fills the children array with one CollectionMatcher per source item, in item order, after
/// checking each item first for an element size of 2 and then for being an IndexedRecord4.
/// </summary>
internal sealed class ChildBuilder2 : SelectionFilter
{
    protected override void EnsureChildren()
    {
        // An empty source leaves an empty array.
        children = new IMatcher[source.GetItems().Count];
        for (int i = 0; i < source.GetItems().Count; i++)
        {
            if (source.GetItems()[i].GetElementSize() != 2)
            {
                throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923716431), source.GetName(), source.GetItems()[i].GetElementSize()));
            }

            IndexedRecord4 record = source.GetItems()[i] as IndexedRecord4;
            if (record == null)
            {
                throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), source.GetName()));
            }

            children[i] = new CollectionMatcher(record, source);
        }
    }
}
