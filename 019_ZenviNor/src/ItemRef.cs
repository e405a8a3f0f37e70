/// <summary>
/// Adds a uint and a FillStyle5 to CacheKeyBase and gives them value equality. Two instances are
/// equal only when their runtime types match, the base IsSameAs check passes and both fields are
/// equal. The hash code mixes the base hash with both fields, so equal instances hash alike as long
/// as the base hash follows IsSameAs.
/// </summary>
internal sealed class ItemRef : CacheKeyBase
{
    private uint _Value;
    private FillStyle5 _DataContext;
    internal uint
    GetVersion
    ()
    {
                return _Value;
    }
    internal void
    SetVersion
    (uint value)
    {
        _Value = value;
    }
    internal FillStyle5
    GetState
    ()
    {
                return _DataContext;
    }
    internal void
    SetState
    (FillStyle5 value)
    {
        _DataContext = value;
    }
    public override string
    ToString
    ()
    {
        // The format text comes from a resource lookup, and its arguments are the base text, the
        // uint and the state, in that order.
        return string.Format(ResourceStrings2.GetString(-923737656), base.ToString(), _Value, _DataContext);
    }
    protected bool
    EqualsCore
    (ItemRef other)
    {
        // object.Equals treats two null states as equal, and a null state never equals a non-null
        // one.
        return IsSameAs(other) && other._Value == _Value && object.Equals(_DataContext, other._DataContext);
    }
    public override bool
    Equals
    (object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The exact runtime type must match, so an instance of another CacheKeyBase type never
        // compares equal, even with the same base state.
        if (obj.GetType() != GetType()) return false;
        return EqualsCore((ItemRef)obj);
    }
    public override int
    GetHashCode
    ()
    {
        unchecked
        {
            var hashCode = base.GetHashCode();
            // The multiply-and-xor with 397 runs unchecked, so overflow wraps instead of throwing,
            // and a null state adds 0.
            hashCode = (hashCode * 397) ^ (int)_Value;
            hashCode = (hashCode * 397) ^ (_DataContext != null ? _DataContext.GetHashCode() : 0);
            return hashCode;
        }
    }
}
