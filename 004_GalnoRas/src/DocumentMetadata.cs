using System;
using System.Collections.Generic;

/// <summary>
/// A mutable property holder. The constructor sets Options to PageCountLimit.Default and Entries to
/// an empty list. The other members keep their defaults: Guid.Empty, null strings,
/// DateTime.MinValue and 0.
/// </summary>
internal sealed class DocumentMetadata
{
    private PageCountLimit _options;
    private Guid _id;
    private string _title;
    private string _author;
    private DateTime _creationDate;
    private DateTime _modificationDate;
    private List<ColorComponents> _entries;
    private int _width;
    private int _height;
    private long _length;
    private DocumentFormat _owner;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DocumentMetadata()
    {
        Options = PageCountLimit.Default;
        Entries = new List<ColorComponents>();
    }

    internal PageCountLimit Options
    {
        get { return _options;}
        set { _options = value; }
    }

    public Guid Id
    {
        get { return _id;}
        set { _id = value; }
    }

    public string Title
    {
        get { return _title;}
        set { _title = value; }
    }

    public string Author
    {
        get { return _author;}
        set { _author = value; }
    }

    public DateTime CreationDate
    {
        get { return _creationDate;}
        set { _creationDate = value; }
    }

    public DateTime ModificationDate
    {
        get { return _modificationDate;}
        set { _modificationDate = value; }
    }

    /// <summary>
    /// Returns the stored list itself, so callers change it in place. It becomes null only if a
    /// caller assigns null.
    /// </summary>
    public List<ColorComponents> Entries
    {
        get { return _entries;}
        set { _entries = value; }
    }

    public int Width
    {
        get { return _width;}
        set { _width = value; }
    }

    public int Height
    {
        get { return _height;}
        set { _height = value; }
    }

    public long Length
    {
        get { return _length;}
        set { _length = value; }
    }

    public DocumentFormat Owner
    {
        get { return _owner;}
        set { _owner = value; }
    }
}
