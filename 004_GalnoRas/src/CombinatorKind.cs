/*
 * Wraps one byte that encodes one of four CSS selector combinators, which the code exposes as four
 * static instances. DisplayName and Symbol map that byte to a label or a character, and equality
 * compares the byte alone. default(CombinatorKind) holds byte 0, so it equals
 * DescendantCombinator.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Kind of a CSS selector combinator.
/// </summary>
internal struct CombinatorKind : IEquatable<CombinatorKind>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte m_kind;

    /// <summary>
    /// Private, so outside code can only use the four static instances or the default value, which
    /// holds 0.
    /// </summary>
    private CombinatorKind(byte kind)
    {
        this.m_kind = kind;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CombinatorKind DescendantCombinator = new CombinatorKind(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CombinatorKind ChildCombinator = new CombinatorKind(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CombinatorKind NextSiblingCombinator = new CombinatorKind(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CombinatorKind SubsequentSiblingCombinator = new CombinatorKind(3);

    public string DisplayName()
    {
        // Only bytes 0 to 3 are handled; the throw below covers any other byte.
        switch (this.m_kind)
        {
            case 0: return "Descendant";
            case 1: return "Child";
            case 2: return "Next-sibling";
            case 3: return "Subsequent-sibling";
        }

        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.m_kind));
    }

    public char Symbol()
    {
        switch (this.m_kind)
        {
            // The descendant combinator is written as a space, as in "div p", while the others are
            // the characters used in selectors like "ul > li".
            case 0: return ' ';
            case 1: return '>';
            case 2: return '+';
            case 3: return '~';
        }

        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.m_kind));
    }

    #region overrides

    public bool Equals(CombinatorKind other)
    {
        return this.m_kind == other.m_kind;
    }

    public override bool Equals(object obj)
    {
        if (obj is CombinatorKind)
        {
            // Unboxes the object and compares through the typed Equals, so a boxed kind with the
            // same byte is equal.
            return ((CombinatorKind)obj).Equals(this);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Hashes only the byte, which matches Equals, so equal kinds always give equal hashes.
        return this.m_kind.GetHashCode();
    }

    public static bool operator ==(CombinatorKind a, CombinatorKind b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(CombinatorKind a, CombinatorKind b)
    {
        return !a.Equals(b);
    }

    #endregion
}
