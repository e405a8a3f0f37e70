/*
 * Wraps a one-byte code for the four CSS selector combinators, with fixed instances for codes 0 to
 * 3. It converts a combinator to a display name or to its character, and parses a character back
 * into a combinator. Equality and hashing use only the code, so default(CssCombinator) has code 0
 * and equals Descendant.
 */
using System;

internal struct CssCombinator : IEquatable<CssCombinator>
{
    private readonly byte kind;

    private CssCombinator(byte kind)
    {
        this.kind = kind;
    }

    public static readonly CssCombinator Descendant = new CssCombinator(0);
    public static readonly CssCombinator Child = new CssCombinator(1);
    public static readonly CssCombinator NextSibling = new CssCombinator(2);
    public static readonly CssCombinator GeneralSibling = new CssCombinator(3);

    /// <summary>
    /// Any code outside 0 to 3 throws InvalidOperationException. The constructor is private, so
    /// only the static fields and default() create values, and these carry codes 0 to 3.
    /// </summary>
    public string GetName()
    {
        switch (kind)
        {
            case 0:
                return StringTable.Lookup(678584510);
            case 1:
                return StringTable.Lookup(678584461);
            case 2:
                return StringTable.Lookup(678584473);
            case 3:
                return StringTable.Lookup(678584558);
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
        }
    }

    public char GetSymbol()
    {
        switch (kind)
        {
            case 0:
                return ' ';
            case 1:
                return '>';
            case 2:
                return '+';
            case 3:
                return '~';
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
        }
    }

    public bool Equals(CssCombinator other)
    {
        return kind == other.kind;
    }

    public override bool Equals(object obj)
    {
        if (obj is CssCombinator)
        {
            return ((CssCombinator)obj).Equals(this);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return kind.GetHashCode();
    }

    public static bool operator ==(CssCombinator left, CssCombinator right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssCombinator left, CssCombinator right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Both the ordinary space and the no-break space U+00A0 map to Descendant. Any other character
    /// throws ArgumentOutOfRangeException, which carries the character as its actual value.
    /// </summary>
    public static CssCombinator FromSymbol(char symbol)
    {
        switch (symbol)
        {
            case '>':
                return Child;
            case '+':
                return NextSibling;
            case '~':
                return GeneralSibling;
            case ' ':
            case '\u00A0':
                return Descendant;
            default:
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678584565), symbol, StringTable.Lookup(678584514));
        }
    }
}
