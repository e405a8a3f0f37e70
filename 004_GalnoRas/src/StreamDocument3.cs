/*
 * Base for documents that keep a private in-memory copy of their source stream along with a list
 * of page files. The copying constructor reads the source from its start and rewinds both streams
 * afterwards, leaving the caller's stream and the copy ready to read. Close deletes every page
 * file, clears the list and disposes the copy.
 */
using System.Collections.Generic;
using System.IO;

internal abstract class StreamDocument3 : IDocumentWriter
{
    private Stream stream;
    private string fileName;
    private List<IFileInfo> pages;

    protected abstract object GetSourceCore();

    public abstract void Save(string name, Stream output);

    public abstract IDocumentWriter Fork();

    public abstract void Save(Stream output);

    protected StreamDocument3(Stream source, string fileName)
    {
        SetFileName(fileName);
        SetPages(new List<IFileInfo>());
        source.Seek(0L, SeekOrigin.Begin);
        SetStream(new MemoryStream());
        // CopyTo advances both stream positions, which is why the two seeks follow.
        source.CopyTo(GetStream());
        source.Seek(0L, SeekOrigin.Begin);
        GetStream().Seek(0L, SeekOrigin.Begin);
    }

    protected StreamDocument3()
    {
        SetFileName(string.Empty);
        SetPages(new List<IFileInfo>());
        SetStream(new MemoryStream());
    }

    protected Stream GetStream()
    {
        return stream;
    }

    protected void SetStream(Stream value)
    {
        stream = value;
    }

    protected string GetFileName()
    {
        return fileName;
    }

    private void SetFileName(string value)
    {
        fileName = value;
    }

    public object GetPayload
    {
        get { return GetSourceCore(); }
    }

    public List<IFileInfo> GetPages
    {
        get { return pages; }
    }

    private void SetPages(List<IFileInfo> value)
    {
        pages = value;
    }

    public int GetCount
    {
        // This counts page files only, not the stream content.
        get { return GetPages.Count; }
    }

    public virtual void Close()
    {
        foreach (IFileInfo page in GetPages)
        {
            page.Delete();
        }
        GetPages.Clear();
        try
        {
            if (GetStream() != null)
            {
                GetStream().Dispose();
                // Clearing the field makes a repeated Close skip disposal. Any exception from
                // Dispose is swallowed.
                SetStream(null);
            }
        }
        catch
        {
        }
    }
}
