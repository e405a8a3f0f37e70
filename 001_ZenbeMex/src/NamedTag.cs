/*
 * A text-kind value that carries a required name; a null name throws ArgumentNullException. Both
 * untyped Equals overloads cast to NamedTag and use the typed Equals. That method checks reference
 * identity first, then compares base state and names ordinally.
 */
using System;
using System.Diagnostics;

internal sealed class NamedTag : EquatableBase, IEquatable<NamedTag>
{
    public NamedTag(string name) : this(name, ValueFlags.None)
    {
    }

    public NamedTag(string name, ValueFlags flags) : base(ValueKind2.Text, flags)
    {
        this.name = name ?? throw new System.ArgumentNullException(StringTable.GetString(1246194568));
    }

    public string GetName()
    {
        return name;
    }

    public override bool Equals(EquatableBase other)
    {
        NamedTag obj = other as NamedTag;
        return obj != null && Equals(obj);
    }

    public bool Equals(NamedTag other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        return base.Equals(other) && string.Equals(this.GetName(), other.GetName());
    }

    public override bool Equals(object obj)
    {
        NamedTag tag = obj as NamedTag;
        return tag != null && Equals(tag);
    }

    public override int GetHashCode()
    {
        // Only kind and name go into the hash, so tags that differ just in flags share a hash
        // code.
        return HashHelper.Combine<ValueKind2, string>(GetKind(), GetName());
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;
}
