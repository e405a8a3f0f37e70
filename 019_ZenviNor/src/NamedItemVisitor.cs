/// <summary>
/// Keyed entry with a value and a list of children.
/// </summary>
internal sealed class NamedItemVisitor : EntryItem, IKeyedNode, IValueHolder2
{
    private IItemList _children;
    private string _key;
    private string _value;

    internal NamedItemVisitor()
    {
        // The child list is created here, so Accept can visit children without a null check.
        _children = new MtkCollection();
    }

    /// <summary>
    /// Tests the key field, which GetValue35 returns: true only when the key is null or empty.
    /// </summary>
    public bool IsEnabled()
    {
        return string.IsNullOrEmpty(GetValue35());
    }

    public string GetValue35()
    {
        return _key;
    }

    public void SetValue11(string value)
    {
        _key = value;
    }

    public string GetValue36()
    {
        return _value;
    }

    public void SetValue12(string value)
    {
        _value = value;
    }

    public void Accept(IVisitable visitor)
    {
        if (visitor == null)
        {
            return;
        }

        // The visitor is cast to IVisitor2, so it must implement both interfaces. If visiting the
        // keyed node returns false, the value holder and the children are skipped.
        if (!((IVisitor2)visitor).Visit((IKeyedNode)this))
        {
            return;
        }

        visitor.Visit((IValueHolder2)this);
        // Children are visited after the node's value, so each node is seen before its
        // descendants.
        _children.AcceptVisitor((IVisitor2)visitor);
    }
}
