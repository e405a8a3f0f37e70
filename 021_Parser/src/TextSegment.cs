/// <summary>
/// Represents a text segment.
/// </summary>
internal sealed class TextSegment : ByteProvider
{
    #region Fields

    private string _name;
    private bool _isReadOnly;
    private bool _isHidden;
    /// <summary>
    /// The items start as an empty array, not null.
    /// </summary>
    private StateRecord[] _items = new StateRecord[0];
    /// <summary>
    /// -1 means the index is not set.
    /// </summary>
    private int _startIndex = -1;
    private int _endIndex = -1;

    #endregion

    #region <<Constructors>>

    /// <summary>
    /// Initializes a new instance of the <see cref="TextSegment"/> class.
    /// </summary>
    public TextSegment()
    {
    }

    #endregion

    #region <<Properties>>

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the segment is read-only.
    /// </summary>
    public bool IsReadOnly
    {
        get { return _isReadOnly; }
        set { _isReadOnly = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the segment is hidden.
    /// </summary>
    public bool IsHidden
    {
        get { return _isHidden; }
        set { _isHidden = value; }
    }

    /// <summary>
    /// Gets or sets the items.
    /// </summary>
    public StateRecord[] Items
    {
        get { return _items; }
        set { _items = value; }
    }

    /// <summary>
    /// Gets or sets the start index.
    /// </summary>
    public int StartIndex
    {
        get { return _startIndex; }
        set { _startIndex = value; }
    }

    /// <summary>
    /// Gets or sets the end index.
    /// </summary>
    public int EndIndex
    {
        get { return _endIndex; }
        set { _endIndex = value; }
    }

    /// <summary>
    /// Gets the kind.
    /// </summary>
    public override byte Kind
    {
        // Kind is always 2 for this type.
        get { return 2; }
    }

    #endregion
}
