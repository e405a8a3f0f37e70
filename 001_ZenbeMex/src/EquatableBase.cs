/*
 * Gives derived types identity by key alone: Equals and GetHashCode use only GetKey(), so two
 * instances with the same key are equal even when their flags differ or they are different
 * subclasses. Equals(object) goes through the virtual overload, so subclasses can narrow it.
 */
using System;

internal abstract class EquatableBase : IEquatable<EquatableBase>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ValueKind2 key;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ValueFlags flags;

    protected EquatableBase(ValueKind2 key) : this(key, ValueFlags.None)
    {
    }

    protected EquatableBase(ValueKind2 key, ValueFlags flags)
    {
        this.key = key;
        SetFlags(flags);
    }

    public ValueKind2 GetKey()
    {
        return key;
    }

    public ValueFlags GetFlags()
    {
        return flags;
    }

    public void SetFlags(ValueFlags value)
    {
        flags = value;
    }

    public override bool Equals(object obj)
    {
        var other = obj as EquatableBase;
        return other != null && Equals(other);
    }

    public virtual bool Equals(EquatableBase other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        return GetKey() == other.GetKey();
    }

    public override int GetHashCode()
    {
        return GetKey().GetHashCode();
    }
}
