/*
 * Gathers styled values into a record list and drawing writers into an item list, and keeps a
 * content stream that is set from outside. HasContent reports whether the records have changes.
 * Render and Process ignore null inputs.
 */
using System;
using System.IO;

internal sealed class SceneContainer : IContentHandler
{
    private readonly IRecordList records;

    private readonly IItemList4 items;

    private Stream contentStream;

    internal SceneContainer()
    {
        records = new NodeCollection();
        items = new ItemList();

    }

    public Boolean HasContent()
    {
        return records.HasChanges();
    }

    public System.IO.Stream GetContentStream()
    {
        return contentStream;
    }

    public void SetContentStream(System.IO.Stream value)
    {
        contentStream = value;
    }

    public void Apply(IVisitorDispatch a)
    {
        a.Dispatch(this);
        records.Attach(a);
        items.Add(a);
    }

    public void Render(IStylable value)
    {
        if (value == null)
            return;
        records.Add(value);
    }
    public void Process(IDrawingWriter value)
    {
        if (value == null)
            return;
        items.Add(value);
    }
    public void Apply(IAttachable value)
    {
        value.Attach(this);
        // An attachable is passed to the records only while they report no changes, and to the
        // items only when they are not read-only.
        if (!records.HasChanges())
            records.Attach(value);
        if (!items.IsReadOnly())
            items.Add(value);
    }
}
