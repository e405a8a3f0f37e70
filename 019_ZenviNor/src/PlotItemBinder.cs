internal sealed class PlotItemBinder : SelectionFilter
{
    protected override void EnsureChildren()
    {
        children = new IMatcher[cejo.fils().Count];

        for (int i = 0; i < cejo.fils().Count; ++i)
        {
            SourceTable table = cejo.fils()[i] as SourceTable;
            if (table == null)
            {
                throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), (object)cejo.filp()));
            }

            children[i] = new ReferenceResolver(table);
        }
    }
}
