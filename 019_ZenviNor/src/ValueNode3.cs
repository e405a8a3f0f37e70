/// <summary>
/// Adds an int and a child EntityRecord3 to a ChangeNotifier3, with value equality and a hash over
/// those two fields only. GetKind adds 4 to whatever kind the child reports.
/// </summary>
internal sealed class ValueNode3 : ChangeNotifier3
{
    private int _Value;
    private EntityRecord3 _DataContext;
    internal int
    GetDepth
    ()
    {
                return _Value;
    }
    internal void
    SetDepth
    (int value)
    {
        _Value = value;
    }
    internal EntityRecord3
    GetChild
    ()
    {
                return _DataContext;
    }
    internal void
    SetChild
    (EntityRecord3 value)
    {
        _DataContext = value;
    }
    protected bool
    EqualsCore
    (ValueNode3 other)
    {
        // Base class state plays no part, and object.Equals treats two null children as equal.
        return _Value == other._Value && Equals(_DataContext, other._DataContext);
    }
    public override bool
    Equals
    (object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return EqualsCore((ValueNode3)obj);
    }
    public override int
    GetHashCode
    ()
    {
        unchecked
        {
            // The int seeds the hash directly, and a null child contributes 0.
            int hc = _Value;
            hc = (hc * 397) ^ (_DataContext != null ? _DataContext.GetHashCode() : 0);
            return hc;
        }
    }
    internal override int
    GetKind
    ()
    {
        // With no child the kind is just 4, while a child of kind 6 gives 4 + 6 = 10.
        if (_DataContext == null)
            return 4;
        return 4 + _DataContext.GetKind();
    }
}
