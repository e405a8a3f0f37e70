/*
 * Wraps a string as an identifier. Identifier and ToString return it unchanged, and Link always
 * returns PackedQuad.LowUnit. Equality is decided by a new SelectorEqualityComparer on each call.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class StringKey : IIdentifierItem, IEquatableLink, IEquatable<IEquatableLink>
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string value;

    public StringKey(string objectIdString)
    {
        value = objectIdString;
    }

    [SpecialName]
    public string Identifier()
    {
        return value;
    }

    public override string ToString()
    {
        return value;
    }

    [SpecialName]
    public PackedQuad Link()
    {
        return PackedQuad.LowUnit;
    }

    public bool Equals(IEquatableLink other)
    {
        SelectorEqualityComparer comparer = new SelectorEqualityComparer();
        return comparer.Equals(this, other);
    }
}
