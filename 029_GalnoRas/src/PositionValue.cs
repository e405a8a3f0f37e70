/*
 * Holds a kind byte with horizontal and vertical lengths and formats them as a position
 * description. Equality goes through AreEqual, GetHashCode mixes all three fields, and Default has
 * kind 0 and two zero lengths.
 */
using System;
using System.Globalization;

internal partial struct PositionValue : IEquatable<PositionValue>, IIdentifier, IEquatable<IIdentifier>
{
    private readonly byte _kind;

    private readonly CssLength2 _horizontal;

    private readonly CssLength2 _vertical;

    private PositionValue(byte kind, CssLength2 horizontal, CssLength2 vertical)
    {
        this._kind = kind;
        this._horizontal = horizontal;
        this._vertical = vertical;
    }

    public static readonly PositionValue Default = new PositionValue(0, CssLength2.Zero, CssLength2.Zero);

    public override string ToString()
    {
        // When IsValid holds, the text is just 'auto'. Otherwise the block-direction and
        // top-to-bottom checks choose the words placed before each length.
        if (IsValid())
        {
            return "auto";
        }
        string str = this.IsBlockDirection() ? "from-block-direction" : "from-inline-direction";
        string str2 = IsTopToBottom() ? "from-top-to-bottom" : "from-bottom-to-top";
        // Example: with block direction, top to bottom, and lengths printing as 10px and 5px, the
        // result is 'position: from-block-direction 10px; block-expand: from-top-to-bottom 5px'.
        return string.Format(CultureInfo.InvariantCulture, "position: {0} {1}; block-expand: {2} {3}", new object[]
        {
            str,
            this._horizontal.ToString(),
            str2,
            this._vertical.ToString()
        });
    }

    public bool Equals(PositionValue other)
    {
        return AreEqual(this, other);
    }

    public bool Equals(IIdentifier other)
    {
        // A null interface or another IIdentifier implementation is unequal; a boxed PositionValue
        // is unboxed and compared by value.
        if (other == null)
        {
            return false;
        }
        return other is PositionValue && this.Equals((PositionValue)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is PositionValue && this.Equals((PositionValue)obj);
    }

    public static bool operator ==(PositionValue lhs, PositionValue rhs)
    {
        return lhs.Equals(rhs);
    }

    public static bool operator !=(PositionValue lhs, PositionValue rhs)
    {
        return !lhs.Equals(rhs);
    }

    public override int GetHashCode()
    {
        // Each step multiplies by 397 before the XOR, so swapping the two lengths usually changes
        // the hash.
        return (this._kind.GetHashCode() * 397 ^ this._horizontal.GetHashCode()) * 397 ^ this._vertical.GetHashCode();
    }

    internal enum HorizontalDirection : int
    {
        FromLeftToRight,
        FromRightToLeft
    }

    internal enum VerticalDirection : byte
    {
        FromTopToBottom,
        FromBottomToTop
    }
}
