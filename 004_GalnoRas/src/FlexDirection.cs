/*
 * Represents the four CSS flex-direction keywords as a byte-backed value type with fixed instances
 * and converts them to and from keyword text. Equality and hashing use only the byte.
 */
using System;
using System.Diagnostics;


internal struct FlexDirection : IStatusSource, System.IEquatable<FlexDirection>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlexDirection Row = new FlexDirection(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlexDirection RowReverse = new FlexDirection(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlexDirection Column = new FlexDirection(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlexDirection ColumnReverse = new FlexDirection(3);

    /// <summary>
    /// The values 0 to 3 map in order to Row, RowReverse, Column and ColumnReverse.
    /// default(FlexDirection) also holds 0 and so equals Row.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte mValue;

    private FlexDirection(byte value)
    {
        mValue = value;
    }

    public CssProperty Progress()
    {
        return CssProperty.FlexDirection;
    }

    /// <summary>
    /// True only for Row, including a default-initialized struct.
    /// </summary>
    public bool IsBusy()
    {
        return this.mValue == 0;
    }

    /// <summary>
    /// Returns the CSS keyword, for example "column" for Column; the throw is reached only if
    /// mValue lies outside 0 to 3.
    /// </summary>
    public string Status()
    {
        switch (mValue)
        {
            case 0:
                return "row";

            case 1:
                return "row-reverse";

            case 2:
                return "column";

            case 3:
                return "column-reverse";
        }

        throw new System.InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", mValue));
    }

    public bool Equals(FlexDirection other)
    {
        return this.mValue == other.mValue;
    }

    public override bool Equals(object obj)
    {
        // Null and boxed values of other types are unequal; a boxed FlexDirection is compared by
        // its byte.
        if (ReferenceEquals(null, obj)) { return false; }

        return obj is FlexDirection && Equals((FlexDirection)obj);
    }

    public override int GetHashCode()
    {
        return mValue.GetHashCode();
    }

    public static bool operator ==(FlexDirection left, FlexDirection right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(FlexDirection left, FlexDirection right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches case-insensitively, so "Row-Reverse" gives RowReverse and true. A null or unknown
    /// keyword sets Row and returns false, so callers must check the result.
    /// </summary>
    public static bool TryParse(string keyword, out FlexDirection flex)
    {
		if (string.Equals(keyword, "row", StringComparison.OrdinalIgnoreCase))
        {
            flex = Row;
            return true;
        }
        else if (string.Equals(keyword, "row-reverse", StringComparison.OrdinalIgnoreCase))
        {
            flex = RowReverse;
            return true;
        }
        else if (string.Equals(keyword, "column", StringComparison.OrdinalIgnoreCase))
        {
            flex = Column;
            return true;
        }
        else if (string.Equals(keyword, "column-reverse", StringComparison.OrdinalIgnoreCase))
        {
            flex = ColumnReverse;
            return true;
        }

        flex = Row;
        return false;
    }
}
