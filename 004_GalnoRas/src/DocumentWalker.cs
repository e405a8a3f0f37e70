/*
 * Joins the tag streams of child sessions, one per name from GetNames, into a single stream that
 * opens with one document tag. Read creates each child lazily, drops the children's own opening
 * document tags and disposes each child once it stops yielding content. Reset releases the
 * enumerator and child so the next Read starts over, and Dispose runs Reset.
 */
using System.Diagnostics;

internal abstract class DocumentWalker : IChangeSession, System.IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IEnumerator<string> names = null;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IChangeSession current = null;

    protected abstract IChangeSession CreateChild(string p0);

    protected abstract System.Collections.Generic.IEnumerator<string> GetNames();

    public int Version() => 1;

    public void Dispose()
    {
        DisposeCore(disposing: true);
        System.GC.SuppressFinalize(this);
    }

    public XmlTag Read()
    {
        // The first call only fetches the names and returns the opening tag; no child exists yet.
        if (names == null)
        {
            names = GetNames();
            return new XmlTag(NodeKind.bbgv, "document");
        }
        XmlTag tag = ((current != null) ? current.Read() : null);
        if (tag != null && tag.GetTagName() != "document")
        {
            return tag;
        }
        if (tag != null && tag.GetTagName() == "document" && tag.GetKind() == NodeKind.bbgv)
        {
            return Read();
        }
        if (current != null)
        {
            current.Dispose();
            current = null;
        }
        if (names.MoveNext())
        {
            current = CreateChild(names.Current);
            return Read();
        }
        // With the names exhausted this returns the last tag read, such as the last child's
        // closing document tag, or null when no child is left.
        return tag;
    }

    public void Reset()
    {
        if (names != null)
        {
            names.Dispose();
            names = null;
        }
        if (current != null)
        {
            current.Dispose();
            current = null;
        }
    }

    protected virtual void DisposeCore(bool disposing)
    {
        if (disposing)
        {
            Reset();
        }
    }
}
