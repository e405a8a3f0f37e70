/*
 * Packs a font weight into one ushort: bits 6 and up hold the weight number, and bits 4 and 5 hold
 * a relative step, where 1 reads as "lighter" and 2 as "bolder". Parsing, the named instances and
 * FromWeight build values, and ToCssValue and ToWeight read them back. A raw value of 0, which is
 * also the default struct, counts as equal to Normal in equality and hashing.
 */
using System;
using System.Globalization;

internal readonly struct FontWeightStyle : ICssValue, IEquatable<FontWeightStyle>
{
    private readonly ushort _raw;

    private FontWeightStyle(ushort raw)
    {
        _raw = raw;
    }

    /// <summary>
    /// Normal's raw value is 400 &lt;&lt; 6 = 25600, the second value IsDefaultWeight accepts.
    /// </summary>
    public static readonly FontWeightStyle Normal = new FontWeightStyle(400 << 6);
    public static readonly FontWeightStyle Bold = new FontWeightStyle(700 << 6);
    public static readonly FontWeightStyle Italic = new FontWeightStyle(1 << 4);
    public static readonly FontWeightStyle Oblique = new FontWeightStyle(2 << 4);

    private byte Dynamics => (byte)((_raw >> 4) & 3);
    private ushort Number => (ushort)(_raw >> 6);

    public CssProperty Property => CssProperty.BorderWidth;

    public bool IsDefaultWeight => _raw == 0 || _raw == 25600;

    public ushort ToWeight()
    {
        if (IsNormalStyle())
        {
            // A stored number of 0 comes from the default struct and reads as 400.
            return Number > 0 ? Number : (ushort)400;
        }
        throw new InvalidOperationException($"Cannot convert '{ToCssValue()}' to ushort.");
    }

    public bool IsNormalStyle() => Dynamics == 0;

    public bool IsSlanted() => Dynamics > 0;

    public string ToCssValue()
    {
        if (Dynamics == 1) return "lighter";
        if (Dynamics == 2) return "bolder";
        if (Dynamics == 0)
        {
            if (Number == 400 || Number == 0) return "normal";
            if (Number == 700) return "bold";
            return Number.ToString();
        }
        // Reached only when the step bits hold 3.
        throw new InvalidOperationException("Unknown font weight dynamics.");
    }

    public bool Equals(FontWeightStyle other)
    {
        return _raw == other._raw || (IsDefaultWeight && other.IsDefaultWeight);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        return obj is FontWeightStyle && Equals((FontWeightStyle)obj);
    }

    /// <summary>
    /// Both default forms hash as 25600, so values that Equals calls equal also share a hash code.
    /// </summary>
    public override int GetHashCode() => (IsDefaultWeight ? (ushort)25600 : _raw).GetHashCode();

    public static bool operator ==(FontWeightStyle left, FontWeightStyle right) => left.Equals(right);
    public static bool operator !=(FontWeightStyle left, FontWeightStyle right) => !left.Equals(right);

    public static FontWeightStyle FromWeight(ushort number)
    {
        // The upper limit keeps the shift in range: 1000 << 6 = 64000, which is below the ushort
        // maximum of 65535.
        if (number < 1 || number > 1000)
        {
            throw new ArgumentOutOfRangeException(nameof(number), number, $"Invalid font weight number: {number}");
        }
        return new FontWeightStyle((ushort)(number << 6));
    }

    public static bool TryParse(string value, out FontWeightStyle number)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            number = Normal;
            return false;
        }

        value = value.Trim();
        if (string.Equals(value, "normal", StringComparison.OrdinalIgnoreCase))
        {
            number = Normal;
            return true;
        }
        if (string.Equals(value, "bold", StringComparison.OrdinalIgnoreCase))
        {
            number = Bold;
            return true;
        }
        if (string.Equals(value, "bolder", StringComparison.OrdinalIgnoreCase))
        {
            // Oblique holds step bits 2, which ToCssValue writes back as "bolder"; Italic below
            // likewise holds step 1, written as "lighter".
            number = Oblique;
            return true;
        }
        if (string.Equals(value, "lighter", StringComparison.OrdinalIgnoreCase))
        {
            number = Italic;
            return true;
        }
        ushort intValue;
        // The flags accept surrounding spaces, a sign and thousands separators in invariant
        // culture, so " +1,000 " parses to 1000. The range check here means FromWeight never
        // throws on this path.
        if (ushort.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out intValue)
            && intValue >= 1 && intValue <= 1000)
        {
            number = FromWeight(intValue);
            return true;
        }
        // Text that is neither a keyword nor a number from 1 to 1000 yields Normal with false, the
        // same as blank input.
        number = Normal;
        return false;
    }
}
