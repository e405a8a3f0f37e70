/// <summary>
/// Collects names in insertion order and writes them out inside one element, preceded by attributes
/// that include the current item count.
/// </summary>
internal sealed class AttributeListElement : ElementBase3
{
    private readonly StringListBuffer items;

    internal AttributeListElement(ExportContext6 document) : base(document)
    {
        items = new StringListBuffer();
    }

    internal void AddItem(string name)
    {
        items.Add(name);
    }

    internal string FirstItem()
    {
        // With no items this returns an empty string rather than failing on index 0.
        if (items.GetCount() != 0)
        {
            return items[0];
        }

        return string.Empty;
    }

    protected override void WriteAttributes(ElementWriter2 writer)
    {
        writer.BeginElement();
        writer.Write(StringTable.GetString(1247094334), StringTable.GetString(1247088628));
        // The count is read at write time, so items added later appear in the next write.
        writer.Write(StringTable.GetString(1247212201), items.GetCount());
        writer.Write(StringTable.GetString(1247211707));
        items.WriteTo(writer);
        writer.EndElement();
    }

    internal int ItemCount()
    {
        return items.GetCount();
    }
}
