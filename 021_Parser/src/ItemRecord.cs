/// <summary>
/// Node in a tree of StateRecord objects that holds a flag byte, a name, a parent, a next sibling,
/// and arrays of children and annotations. Its members are plain get and set pairs with no checks.
/// </summary>
internal sealed class ItemRecord : ByteProvider
{
    private byte flags;
    private StateRecord parent;
    private string name;
    private StateRecord sibling;
    /// <summary>
    /// Both arrays start empty rather than null, so callers can iterate over them before any setter
    /// runs.
    /// </summary>
    private StateRecord[] children = new StateRecord[0];
    private StateRecord[] annotations = new StateRecord[0];

    #region Methods

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    public bool IsReadOnly()
    {
        // Bit 0 of the flags marks read-only and bit 1 marks hidden. For example, flags 3 makes
        // both true and flags 2 makes only hidden true.
        return (GetFlags() & (1 << 0)) != 0;
    }

    public bool IsHidden()
    {
        return (GetFlags() & (1 << 1)) != 0;
    }

    public StateRecord GetParent()
    {
        return parent;
    }

    public void SetParent(StateRecord value)
    {
        parent = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public StateRecord[] GetChildren()
    {
        return children;
    }

    public void SetChildren(StateRecord[] value)
    {
        children = value;
    }

    public StateRecord[] GetAnnotations()
    {
        return annotations;
    }

    public void SetAnnotations(StateRecord[] value)
    {
        annotations = value;
    }

    public StateRecord GetSibling()
    {
        return sibling;
    }

    public void SetSibling(StateRecord value)
    {
        sibling = value;
    }

    public override byte Kind
    {
        get { return 0; }
    }

    #endregion
}
