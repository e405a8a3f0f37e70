/// <summary>
/// Fills children with one OffsetFixer per source item, in item order; an item that is not an
/// ObjectHolder throws DwfFormatException formatted with the source id.
/// </summary>
internal sealed class ChildLinkBuilder : SelectableFilter
{
    protected override void EnsureChildren()
    {
        children = new IMatcher[source.GetItems().Count];
        for (int i = 0; i < source.GetItems().Count; i++)
        {
            ObjectHolder holder = source.GetItems()[i] as ObjectHolder;
            if (holder == null)
            {
                throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), source.GetId()));
            }

            children[i] = new OffsetFixer(holder, source);
        }
    }
}
