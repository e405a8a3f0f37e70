/*
 * Represents one of ten border style keywords as a single byte code, 0 through 9, reachable only
 * through the static instances. Parse maps text to a style by walking every code through FromCode
 * and comparing the lower-cased input with GetKeyword, so both switches and StyleCount must agree
 * on the set of codes. Equality, the operators and hashing all use the code alone.
 */
using System;

internal struct BorderStyle2 : IEquatable<BorderStyle2>
{
    /// <summary>
    /// Upper bound of the loop in Parse; if larger than the number of FromCode cases, FromCode
    /// throws for the extra codes, and if smaller, the highest codes can never be parsed.
    /// </summary>
    private const byte StyleCount = 10;

    /// <summary>
    /// Because this is a struct, default(BorderStyle2) has code 0 and therefore equals None.
    /// </summary>
    private readonly byte code;

    private BorderStyle2(byte code)
    {
        this.code = code;
    }

    public static readonly BorderStyle2 None = new BorderStyle2(0);
    public static readonly BorderStyle2 Hidden = new BorderStyle2(1);
    public static readonly BorderStyle2 Dotted = new BorderStyle2(2);
    public static readonly BorderStyle2 Dashed = new BorderStyle2(3);
    public static readonly BorderStyle2 Solid = new BorderStyle2(4);
    public static readonly BorderStyle2 Double = new BorderStyle2(5);
    public static readonly BorderStyle2 Groove = new BorderStyle2(6);
    public static readonly BorderStyle2 Ridge = new BorderStyle2(7);
    public static readonly BorderStyle2 Inset = new BorderStyle2(8);
    public static readonly BorderStyle2 Outset = new BorderStyle2(9);

    public bool IsNone()
    {
        return code == 0;
    }

    public string GetKeyword()
    {
        // Each code maps to a fixed keyword from the string table; Parse relies on this mapping,
        // so it must stay in step with FromCode.
        switch (code)
        {
            case 0:
                return StringTable.Lookup(678501645);
            case 1:
                return StringTable.Lookup(678577310);
            case 2:
                return StringTable.Lookup(678580796);
            case 3:
                return StringTable.Lookup(678580751);
            case 4:
                return StringTable.Lookup(678580949);
            case 5:
                return StringTable.Lookup(678580769);
            case 6:
                return StringTable.Lookup(678582131);
            case 7:
                return StringTable.Lookup(678582094);
            case 8:
                return StringTable.Lookup(678519541);
            case 9:
                return StringTable.Lookup(678582106);
            default:
                // Codes outside 0-9 throw, with the code inserted into the message.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), code));
        }
    }

    public override string ToString()
    {
        return GetKeyword();
    }

    public byte GetCode()
    {
        return code;
    }

    public bool Equals(BorderStyle2 other)
    {
        return code == other.code;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is BorderStyle2 && Equals((BorderStyle2)obj);
    }

    public override int GetHashCode()
    {
        return code.GetHashCode();
    }

    public static bool operator ==(BorderStyle2 left, BorderStyle2 right)
    {
        return left.code == right.code;
    }

    public static bool operator !=(BorderStyle2 left, BorderStyle2 right)
    {
        return !(left.code == right.code);
    }

    public static BorderStyle2 Parse(string value)
    {
        if (TextFlow.IsNullOrEmpty(value))
        {
            throw new ArgumentException(StringTable.Lookup(678582101), StringTable.Lookup(678581917));
        }

        // Lower-casing uses the invariant culture, so matching does not depend on the current
        // culture; for example, input whose lowered form equals the keyword for code 4 returns
        // Solid on the fifth pass of the loop.
        string lowered = value.ToLowerInvariant();
        for (byte candidate = 0; candidate < StyleCount; candidate++)
        {
            BorderStyle2 style = FromCode(candidate);
            if (lowered == style.GetKeyword())
            {
                return style;
            }
        }

        // Non-empty text matching no keyword throws FormatException rather than falling back to a
        // default style.
        throw new FormatException(StringTable.Lookup(678581994));
    }

    public static BorderStyle2 FromCode(byte value)
    {
        switch (value)
        {
            case 0:
                return None;
            case 1:
                return Hidden;
            case 2:
                return Dotted;
            case 3:
                return Dashed;
            case 4:
                return Solid;
            case 5:
                return Double;
            case 6:
                return Groove;
            case 7:
                return Ridge;
            case 8:
                return Inset;
            case 9:
                return Outset;
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value));
        }
    }
}
