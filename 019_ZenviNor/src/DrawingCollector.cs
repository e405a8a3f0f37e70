/*
 * Collects property handlers into an entity list and passes that list on to writers and sources.
 * The stream is held separately and stays null until SetStream is called.
 */
using System.IO;

internal sealed class DrawingCollector : EntryNode
{
    private readonly IStringItemList items;
    private Stream stream;

    internal DrawingCollector()
    {
        items = new EntityCollection2();
    }

    public bool IsEnabled()
    {
        return items.IsDirty();
    }

    public Stream GetStream()
    {
        return stream;
    }

    public void SetStream(Stream value)
    {
        stream = value;
    }

    public IStringItemList Items()
    {
        return items;
    }

    public void Accept(ArchiveWriter2 writer)
    {
        // Items are attached only when the writer's Visit accepts this collector.
        if (writer.Visit(this))
        {
            items.Attach(writer);
        }
    }

    public void Accept(IPropertyHandler handler)
    {
        if (handler != null)
        {
            items.Add(handler);
        }
    }

    public void Accept(IWritableSource source)
    {
        // The collector registers itself with the source first, and its items follow only while
        // the list is not dirty.
        source.AddItem(this);
        if (!items.IsDirty())
        {
            items.Attach(source);
        }
    }
}
