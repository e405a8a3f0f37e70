/*
 * Wraps a stream in a DocumentElementEnumerator over the result of DocumentFactory.Create and
 * hands out its current MetadataGroup through Extract, with Reset passed through. Metadata only
 * holds an offset and a label.
 */
using System;
using System.IO;

internal sealed class DocumentStreamParser : ArchiveEntryBase, IDisposable
{
    private DocumentElementEnumerator enumerator;

    public DocumentStreamParser(Stream stream)
    {
        this.enumerator = new DocumentElementEnumerator(DocumentFactory.Create(stream, null));
    }

    public int Count
    {
        get { return 1; }
    }

    public MetadataGroup Extract()
    {
        return this.enumerator.Current;
    }

    public void Reset()
    {
        this.enumerator.Reset();
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        // The enumerator is set to null after disposal, so a second Dispose call does nothing.
        if (disposing && this.enumerator != null)
        {
            this.enumerator.Dispose();
            this.enumerator = null;
        }
    }
}

internal sealed class Metadata
{
    private long offset;
    private string label;

    public long Offset
    {
        get { return this.offset; }
        set { this.offset = value; }
    }

    public string Label
    {
        get { return this.label; }
        set { this.label = value; }
    }
}
