/*
 * Set of CSS text-decoration-line flags packed into the low three bits of a byte: 1 is
 * line-through, 2 is overline, 4 is underline and 0 is none. Values come from the four named
 * constants and are combined with bitwise operators, tested through the Has* methods, and written
 * or parsed as space-separated CSS keywords. Every way of creating a value keeps bits 3 to 7
 * clear, and the Has* tests and the eight-way text mapping rely on that.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Represents a combination of text decoration lines.
/// </summary>
internal struct TextDecorationLine : IStatusSource, IEquatable<TextDecorationLine>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    /// <summary>
    /// Private, so new values come only from the constants, the operators and the checked byte
    /// cast.
    /// </summary>
    private TextDecorationLine(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine None = new TextDecorationLine(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine Underline = new TextDecorationLine(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine Overline = new TextDecorationLine(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextDecorationLine LineThrough = new TextDecorationLine(1);

    /// <summary>Gets the CSS property this value belongs to.</summary>
    public CssProperty Progress => CssProperty.TextDecorationLine;

    /// <summary>Gets whether no line is set.</summary>
    public bool IsBusy => value == 0;

    /// <summary>Returns true if the underline is set.</summary>
    public bool HasUnderline()
    {
        // Shifting right by two compares the whole rest of the byte with 1, which is exact only
        // while bits above bit 2 are clear; for 6 (underline and overline), 6 >> 2 is 1.
        return value >> 2 == 1;
    }

    /// <summary>Returns true if the overline is set.</summary>
    public bool HasOverline()
    {
        // Isolates bit 1: for 6, 6 >> 1 is 3, and 3 & 1 is 1.
        return (value >> 1 & 1) == 1;
    }

    /// <summary>Returns true if the line-through is set.</summary>
    public bool HasLineThrough()
    {
        return (value & 1) == 1;
    }

    /// <summary>Gets the CSS text of the value.</summary>
    public string Status
    {
        get
        {
            // Goes from the empty set through single lines and pairs to the full set; 5 has bits 4
            // and 1, so it reaches the underline line-through branch.
            if (IsBusy)
            {
                return "none";
            }
            if (HasUnderline() && !HasOverline() && !HasLineThrough())
            {
                return "underline";
            }
            if (!HasUnderline() && HasOverline() && !HasLineThrough())
            {
                return "overline";
            }
            if (!HasUnderline() && !HasOverline() && HasLineThrough())
            {
                return "line-through";
            }
            if (HasUnderline() && HasOverline() && !HasLineThrough())
            {
                return "underline overline";
            }
            if (HasUnderline() && !HasOverline() && HasLineThrough())
            {
                return "underline line-through";
            }
            if (!HasUnderline() && HasOverline() && HasLineThrough())
            {
                return "overline line-through";
            }
            if (HasUnderline() && HasOverline() && HasLineThrough())
            {
                return "underline overline line-through";
            }
            throw new InvalidOperationException("Internal error - Value of this 'TextDecorationLineType' instance is corrupted");
        }
    }

    public override string ToString()
    {
        return Status;
    }

    public bool Equals(TextDecorationLine other)
    {
        return value == other.value;
    }

    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }
        if (obj is TextDecorationLine)
        {
            return Equals((TextDecorationLine)obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    /// <summary>
    /// Compares the raw byte, so Underline + Overline equals Overline + Underline.
    /// </summary>
    public static bool operator ==(TextDecorationLine left, TextDecorationLine right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(TextDecorationLine left, TextDecorationLine right)
    {
        return !left.Equals(right);
    }

    /// <summary>Creates a value from the flags of each line.</summary>
    public static TextDecorationLine FromBooleans(bool underline, bool overline, bool lineThrough)
    {
        if (!underline && !overline && !lineThrough)
        {
            return None;
        }
        // Each chosen flag is OR-ed in, so underline with line-through gives 4 | 0 | 1 = 5.
        return (underline ? Underline : None) + (overline ? Overline : None) + (lineThrough ? LineThrough : None);
    }

    /// <summary>Parses the CSS text of a value.</summary>
    public static bool TryParse(string text, out TextDecorationLine result)
    {
        result = None;
        // Null, empty or blank input fails and leaves the result as None.
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }
        // none is accepted only as the whole trimmed text; combined with other keywords it counts
        // as an unknown token below.
        if (string.Equals("none", text.Trim(), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        // Only the space character separates keywords, and repeated spaces produce no empty parts;
        // more than three parts must contain a repeat or an unknown word, so they fail early.
        string[] parts = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts.Length > 3)
        {
            return false;
        }
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            if (string.Equals("underline", part, StringComparison.OrdinalIgnoreCase))
            {
                // A repeated keyword such as "underline underline" fails, and the result is reset
                // to None before false is returned.
                if (result.HasUnderline())
                {
                    result = None;
                    return false;
                }
                result = result + Underline;
            }
            else if (string.Equals("overline", part, StringComparison.OrdinalIgnoreCase))
            {
                if (result.HasOverline())
                {
                    result = None;
                    return false;
                }
                result = result + Overline;
            }
            else if (string.Equals("line-through", part, StringComparison.OrdinalIgnoreCase))
            {
                if (result.HasLineThrough())
                {
                    result = None;
                    return false;
                }
                result = result + LineThrough;
            }
            else
            {
                // Unknown keywords also fail with None; matching ignores case, so "Overline
                // UNDERLINE" parses to 2 | 4 = 6.
                result = None;
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Union: the bits of both sides are OR-ed, so Underline + LineThrough is 5.
    /// </summary>
    public static TextDecorationLine operator +(TextDecorationLine left, TextDecorationLine right)
    {
        return new TextDecorationLine((byte)(left.value | right.value));
    }

    /// <summary>
    /// Clears the right side's bits from the left: 5 - Underline is 1, and 2 - Underline stays 2.
    /// </summary>
    public static TextDecorationLine operator -(TextDecorationLine left, TextDecorationLine right)
    {
        return new TextDecorationLine((byte)(left.value & ~right.value));
    }

    /// <summary>
    /// Intersection: 5 / 6 keeps only the shared bit 4.
    /// </summary>
    public static TextDecorationLine operator /(TextDecorationLine left, TextDecorationLine right)
    {
        return new TextDecorationLine((byte)(left.value & right.value));
    }

    public static explicit operator TextDecorationLine(byte octet)
    {
        // The mask 248 is 11111000, so any byte with a bit above bit 2 set, such as 8, is
        // rejected, while 0 to 7 pass.
        if ((octet & 248) != 0)
        {
            throw new ArgumentOutOfRangeException("octet", octet, string.Format(
                "Cannot cast an octet '{0}' ('{1}' in decimal format, '0x{2}' in hex format) to the proper TextDecorationLineType - its first 5 leading bits are not zeros",
                Convert.ToString(octet, 2).PadLeft(8, '0'),
                Convert.ToString(octet, 10),
                Convert.ToString(octet, 16)));
        }
        return new TextDecorationLine(octet);
    }

    /// <summary>
    /// Returns the raw byte, so casting it back gives an equal value.
    /// </summary>
    public static explicit operator byte(TextDecorationLine line)
    {
        return line.value;
    }
}
