/*
 * Identifies a CSS property by its name and packs its traits into one 16-bit flags field. The
 * inheritable argument sets bit 15, fallbackValid sets bit 14 and the ValueKind fills the low
 * bits. Static instances cover common layout, border, font, text-decoration and gap properties.
 * Equality and hashing combine the flags with a name compared ordinally and without regard to
 * case, so instances compare as values.
 */
using System;
using System.Diagnostics;

internal struct CssProperty : IEquatable<CssProperty>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort flags;

    /// <summary>
    /// Throws ArgumentException for a null, empty or whitespace-only name. For example, inheritable
    /// true and fallbackValid false give 0x8000 | (ushort)kind, while the Gap instance below, which
    /// sets only fallbackValid, gets 0x4000 | its kind.
    /// </summary>
    public CssProperty(string name, bool inheritable, ValueKind kind, bool fallbackValid)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException("Name of CSS property cannot be null or empty");
        }

        this.name = name;
        this.flags = (ushort)((inheritable ? (ushort)1 : (ushort)0) << 15 |
                              (fallbackValid ? (ushort)1 : (ushort)0) << 14 |
                              (ushort)kind);
    }
    /// <summary>
    /// In each instance the two booleans are inheritable and then fallbackValid. A second property
    /// with the same name but different flags would not equal these.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty AlignItems = new CssProperty("align-items", false, ValueKind.Keyword, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty AlignSelf = new CssProperty("align-self", false, ValueKind.Keyword, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty FlexDirection = new CssProperty("flex-direction", false, ValueKind.Keyword, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty JustifyContent = new CssProperty("justify-content", false, ValueKind.Keyword, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty BorderSpacing = new CssProperty("border-spacing", true, ValueKind.Keyword, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty BorderBottom = new CssProperty("border-bottom", false, ValueKind.LengthOrColor, true);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty FontSize = new CssProperty("font-size", true, ValueKind.Length, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty FontStyle = new CssProperty("font-style", true, ValueKind.Keyword, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty FontWeight = new CssProperty("font-weight", true, ValueKind.Number, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty TextDecoration = new CssProperty("text-decoration-line", false, ValueKind.Keyword, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty TextDecorationThickness = new CssProperty("text-decoration-thickness", false, ValueKind.LengthPercentage, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty ColumnGap = new CssProperty("column-gap", false, ValueKind.LengthPercentage, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty RowGap = new CssProperty("row-gap", false, ValueKind.LengthPercentage, false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssProperty Gap = new CssProperty("gap", false, ValueKind.LengthPercentage, true);

    public string Name() { return this.name; }
    public bool IsImportant() { if (flags >> 15 == 1) return true; else return false; }
    public ValueKind Category() { return (ValueKind)(flags & 0x2fff); }
    public bool IsInherited() { return (flags >> 14 & 1) == 1; }
    /// <summary>
    /// The flags are checked first as a cheap early exit. Names then match ordinally without regard
    /// to case, so "Gap" and "gap" with equal flags are equal.
    /// </summary>
    public bool Equals(CssProperty other)
    {
        if (flags != other.flags)
        {
            return false;
        }

        return string.Equals(name, other.name, StringComparison.OrdinalIgnoreCase);
    }

    public static bool operator ==(CssProperty left, CssProperty right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssProperty left, CssProperty right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Null and boxed values of any other type give false. A boxed CssProperty is passed on to the
    /// typed Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        return obj is CssProperty thatProperty && Equals(thatProperty);
    }

    /// <summary>
    /// This uses the same ordinal, case-insensitive comparer as Equals, so values that compare
    /// equal hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return flags.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(name);
    }
}
