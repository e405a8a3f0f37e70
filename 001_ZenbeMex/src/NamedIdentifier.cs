/*
 * A text-kind key identified by a non-null name. Every Equals overload ends in the typed Equals,
 * which requires the base key to be equal and the names to match exactly. The hash combines the
 * key kind with the name.
 */
using System;
using System.Diagnostics;

/// <summary>
/// A key identified by a name.
/// </summary>
internal sealed class NamedIdentifier : KeyBase, IEquatable<NamedIdentifier>
{
    public NamedIdentifier(string name) : this(name, ChunkTag.ChunkTagValue0)
    {
    }

    public NamedIdentifier(string name, ChunkTag tag) : base(KeyKind.Text, tag)
    {
        // A null name is rejected, so GetName never returns null and the comparisons below need no
        // null check on the name.
        mName = name ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863661));
    }

    public string GetName()
    {
        return mName;
    }

    public override bool Equals(KeyBase other)
    {
        NamedIdentifier identifier = other as NamedIdentifier;
        return identifier != null && Equals(identifier);
    }

    public bool Equals(NamedIdentifier other)
    {
        if (other == null)
            return false;

        if ((object)this == (object)other)
            return true;

        // string.Equals compares ordinally and case-sensitively, so "Key" and "key" are different
        // identifiers.
        return base.Equals((KeyBase)other) && string.Equals(GetName(), other.GetName());
    }

    public override bool Equals(object obj)
    {
        NamedIdentifier identifier = obj as NamedIdentifier;
        return identifier != null && Equals(identifier);
    }

    public override int GetHashCode()
    {
        // The chunk tag is not part of the hash; identifiers that differ only in tag hash alike
        // and are told apart by the base equality check.
        return HashCombiner3.Combine<KeyKind, string>(GetKind(), GetName());
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string mName;
}
