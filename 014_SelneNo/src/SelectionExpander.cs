/// <summary>
/// Before the base Execute runs, adds to the source's first collection every item SetGlyph reports
/// as related to an item already there. The zero value is always added first. Only the items
/// present before the loop are expanded, and items found this way are not scanned themselves.
/// </summary>
internal sealed class SelectionExpander : TrueTypeFontWriter
{
    public SelectionExpander() : base()
    {
    }

    public override void Execute()
    {
        ChangeTrackingWrapper wrapper = (ChangeTrackingWrapper)(object)source;
        if (!wrapper.GetFirst().ContainsItem(UIntValue.GetZero()))
        {
            wrapper.GetFirst().AddItem(UIntValue.GetZero());
        }

        // New items collect in a separate list, so the first collection does not change while it
        // is being enumerated. Each new item is added only once.
        ObservableList related = new ObservableList();
        ObservableList added = new ObservableList();
        foreach (ValueObjectBase value in wrapper.GetFirst())
        {
            related.ClearItems();
            ((TrueTypeFont)(object)wrapper.GetSecond()).SetGlyph(value, related);
            if (related.Count > 0)
            {
                foreach (ValueObjectBase item in related)
                {
                    if (!wrapper.GetFirst().ContainsItem(item) && !added.ContainsItem(item))
                    {
                        added.AddItem(item);
                    }
                }
            }
        }

        foreach (ValueObjectBase item in added)
        {
            if (!wrapper.GetFirst().ContainsItem(item))
            {
                wrapper.GetFirst().AddItem(item);
            }
        }

        base.Execute();
    }
}
