using System.IO;

internal sealed class ResourceEntry
{
    private string _XML = null;
    private Stream _XMLStream = null;
    private Stream _XMPStream = null;
    private string _RootElement = null;
    private bool _Insered = false;
    private FontStoreKind _dataTag;

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string GetName() { return _XML; }

    /// <summary>
    /// Sets the name.
    /// </summary>
    internal void SetName(string value) { _XML = value; }

    /// <summary>
    /// Gets the data stream.
    /// </summary>
    public Stream GetDataStream() { return _XMLStream; }

    /// <summary>
    /// Sets the data stream.
    /// </summary>
    internal void SetDataStream(Stream value) { _XMLStream = value; }

    /// <summary>
    /// Gets the thumbnail stream.
    /// </summary>
    public Stream GetThumbnailStream()
    {
        return _XMPStream;
    }

    /// <summary>
    /// Sets the thumbnail stream.
    /// </summary>
    public void SetThumbnailStream(Stream value)
    {
        _XMPStream = value;
    }

    /// <summary>
    /// Gets the tag.
    /// </summary>
    public string GetTag()
    {
        return _RootElement;
    }

    /// <summary>
    /// Sets the tag.
    /// </summary>
    public void SetTag(string value)
    {
        _RootElement = value;
    }

    /// <summary>
    /// Gets a value indicating whether the entry is compressed.
    /// </summary>
    public bool GetIsCompressed()
    {
        return _Insered;
    }

    /// <summary>
    /// Sets a value indicating whether the entry is compressed.
    /// </summary>
    public void SetIsCompressed(bool value)
    {
        _Insered = value;
    }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    public FontStoreKind GetParent()
    {
        return _dataTag;
    }

    /// <summary>
    /// Sets the parent.
    /// </summary>
    public void SetParent(FontStoreKind value)
    {
        _dataTag = value;
    }
}
