/*
 * Describes one resource entry and loads its shape document on demand. The public constructor sets
 * the directory name, title, entry list and parent, and reuses the directory name as the full
 * name. It also builds a CaseInsensitiveKey from the path's extension and a FileStreamSource3
 * given sourceSize as its position. GetHandle builds a FontProgram from these fields and loads it
 * through CadDocument.LoadFromStream, caching the result.
 */
using System.Collections.Generic;

internal sealed class ResourceEntry2
{
    private IShapeDocument _handle;
    private string _title;
    private string _caption;
    private string _directoryName;
    private string _fullName;
    private FontFileType _parent;
    private CaseInsensitiveKey _item;
    private string _kind;
    private readonly List<string> _entries = new List<string>();

    public ResourceEntry2(string directoryName, string title, List<string> entries, FontFileType parent, string path, long sourceSize)
    {
        SetDirectoryName(directoryName);
        SetTitle(title);
        // The caller's list replaces the field's own empty list, so changes made through either
        // reference are shared. A null argument leaves GetEntries returning null.
        _entries = entries;
        SetParent(parent);
        SetFullName(directoryName);
        string ext = string.Empty;
        // A path such as "a/b.ttf" yields "ttf". A path ending in a dot keeps the extension empty.
        int idx = path.LastIndexOf('.');
        // With no dot, idx is -1 and the extension stays empty.
        if (idx >= 0 && idx < path.Length - 1)
            ext = path.Substring(idx + 1, path.Length - (idx + 1));
        FileStreamSource3 source = new FileStreamSource3(path);
        source.SetPosition(sourceSize);
        SetItem(new CaseInsensitiveKey(ext, source, sourceSize));
    }
    /// <summary>
    /// This constructor leaves every field except the entry list unset, so the setters must run
    /// before GetHandle builds its FontProgram.
    /// </summary>
    internal ResourceEntry2()
    {

    }

    public string GetTitle()
    {
        return _title;
    }
    internal void SetTitle(string value)
    {
        this._title = value;
    }
    public List<string> GetEntries()
    {
        return _entries;
    }
    public string GetCaption()
    {
        return _caption;
    }
    internal void SetCaption(string value)
    {
        this._caption = value;
    }
    public string GetDirectoryName()
    {
        return _directoryName;
    }
    internal void SetDirectoryName(string value)
    {
        this._directoryName = value;
    }
    public string GetFullName()
    {
        return _fullName;
    }
    internal void SetFullName(string value)
    {
        this._fullName = value;
    }
    public FontFileType GetParent()
    {
        return _parent;
    }
    internal void SetParent(FontFileType value)
    {
        this._parent = value;
    }
    public CaseInsensitiveKey GetItem()
    {
        return _item;
    }
    internal void SetItem(CaseInsensitiveKey value)
    {
        this._item = value;
    }
    public string GetKind()
    {
        return _kind;
    }
    internal void SetKind(string value)
    {
        this._kind = value;
    }
    /// <summary>
    /// The document is loaded on the first call and reused afterward. If the load returns null, the
    /// next call loads again.
    /// </summary>
    public IShapeDocument GetHandle()
    {
        if (_handle == null)
            _handle = CadDocument.LoadFromStream(CreateProgram());
        return _handle;
    }
    private FontProgram CreateProgram()
    {
        return new FontProgram(GetDirectoryName(), GetFullName(), GetParent(), GetItem());
    }
}
