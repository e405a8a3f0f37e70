/*
 * Stores either one of three keywords or a length in a type byte: 0, 1 and 2 select the keywords
 * and 3 marks a length. The static fields supply the keyword forms. Create admits only lengths
 * that are not angles, turns or percentages. Equality and hashing combine the type byte with the
 * length, and ToCss turns the value back into text.
 */
using System;
using System.Globalization;

internal struct LengthOrKeyword : IEquatable<LengthOrKeyword>
{
    private LengthOrKeyword(byte type)
    {
        this._type = type;
        // Keyword values carry the default length, so Equals, which also compares the length,
        // matches any two values of the same keyword.
        this._length = default(CssLength2);
    }

    private LengthOrKeyword(CssLength2 coordinate)
    {
        this._type = 3;
        this._length = coordinate;
    }

    public bool IsKeyword()
    {
        return this._type == 0;
    }

    public bool IsLength()
    {
        return this._type == 3;
    }

    public CssLength2 GetLength()
    {
        // Throws for every keyword form, so callers should check IsLength first.
        if (this.IsLength())
        {
            return this._length;
        }
        throw new InvalidOperationException("Invalid position.");
    }

    public string ToCss()
    {
        // The Initial field yields 'start', Inherit yields 'center' and Unset yields 'end'. The
        // default branch covers only type bytes that no constructor here produces.
        switch (this._type)
        {
        case 0:
            return "start";
        case 1:
            return "center";
        case 2:
            return "end";
        case 3:
            return this._length.ToString();
        default:
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unexpected type {0}.", this._type.ToString()));
        }
    }

    public bool Equals(LengthOrKeyword other)
    {
        return this._type == other._type && this._length == other._length;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is LengthOrKeyword && this.Equals((LengthOrKeyword)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying the type hash by 397 before the XOR keeps the type and the length hash from
        // cancelling for small common values.
        return this._type.GetHashCode() * 397 ^ this._length.GetHashCode();
    }

    public static bool operator ==(LengthOrKeyword lhs, LengthOrKeyword rhs)
    {
        return lhs.Equals(rhs);
    }

    public static bool operator !=(LengthOrKeyword lhs, LengthOrKeyword rhs)
    {
        return !lhs.Equals(rhs);
    }

    public static LengthOrKeyword Create(CssLength2 coordinate)
    {
        // Angles, turns and percentages are each rejected with ArgumentOutOfRangeException before
        // a length is wrapped. The percentage case does not pass the value into the exception.
        if (coordinate.IsAngle())
        {
            throw new ArgumentOutOfRangeException("coordinate", coordinate, "Angle is not allowed.");
        }
        if (coordinate.IsTurn())
        {
            throw new ArgumentOutOfRangeException("coordinate", coordinate, "Turn is not allowed.");
        }
        if (coordinate.GetUnit() == CssLength2.Unit.Percent)
        {
            throw new ArgumentOutOfRangeException("coordinate", "A valid position is required.");
        }
        return new LengthOrKeyword(coordinate);
    }

    private readonly byte _type;

    private readonly CssLength2 _length;

    public static readonly LengthOrKeyword Initial = new LengthOrKeyword(0);

    public static readonly LengthOrKeyword Inherit = new LengthOrKeyword(1);

    public static readonly LengthOrKeyword Unset = new LengthOrKeyword(2);
}
