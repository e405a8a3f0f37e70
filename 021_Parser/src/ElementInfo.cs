/// <summary>
/// Holds the state record, the title and the visibility of an element.
/// </summary>
internal sealed class ElementInfo : ByteProvider
{
    private StateRecord _node;
    private string _title;
    private bool _isHidden;

    /// <summary>
    /// Gets or sets the state record of the element.
    /// </summary>
    public StateRecord Node
    { 
        get 
        {
            return _node;
        }
        set
        {
            _node = value;
        }
    }

    /// <summary>
    /// Gets or sets the title of the element.
    /// </summary>
    public string Title
    {
        get
        {
            return _title;
        }
        set
        {
            _title = value;
        }
    }

    /// <summary>
    /// Gets or sets a value that indicates whether the element is hidden.
    /// </summary>
    public bool IsHidden
    {
        get
        {
            return _isHidden;
        }
        set
        {
            _isHidden = value;
        }
    }

    /// <summary>
    /// Fixed kind value that marks this provider as an element record.
    /// </summary>
    public override byte Kind
    {
        get
        {
            return 1;
        }
    }
}
