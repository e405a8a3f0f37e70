using System;
using System.Runtime.InteropServices;

/// <summary>
/// Defines a CSS colour,
/// which may or may not be defined with a keyword.
/// </summary>
[StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1)]
internal partial struct CssColor : IEquatable<CssColor>
{
    /// <summary>
    /// The kind is stored in the low seven bits of raw, so every member must stay below 128.
    /// HexColor, for example, is 4.
    /// </summary>
    internal enum ColorKind : byte
    {
        CurrentColor,
        Transparent,
        NamedColor,
        SystemColor,
        HexColor,
        ColorFunction,
    }

    // The top bit holds the inverted "white discriminant", the low bits hold the kind.
    [FieldOffset(0)]
    private readonly byte raw;

    // These fields overlap.

    [FieldOffset(1)]
    private readonly RgbColor named;

    [FieldOffset(1)]
    private readonly PackedColor color;

    [FieldOffset(1)]
    private readonly ValueKind system;

    /// <summary>
    /// Bit 7 of raw holds the inverse of isWhiteDiscriminant, so a white value has that bit clear.
    /// Example: HexColor (4) that is not white gives 0x80 | 4 = 132.
    /// </summary>
    private CssColor(ColorKind kind, bool isWhiteDiscriminant, PackedColor value)
    {
        raw = (byte)(((!isWhiteDiscriminant) ? 1 : 0) << 7 | (int)kind);
        // named, system and color share offset 1, so only the field assigned last keeps its value.
        // The other two are set first only to satisfy struct definite assignment, and reordering
        // these lines would overwrite the payload.
        named = RgbColor.NamedColors.BasicColors.Black;
        system = ValueKind.Kind1;
        color = value;
    }

    private CssColor(ColorKind kind, bool isWhiteDiscriminant, RgbColor value)
    {
        raw = (byte)(((!isWhiteDiscriminant) ? 1 : 0) << 7 | (int)kind);
        system = ValueKind.Kind1;
        color = PackedColor.Transparent;
        named = value;
    }

    private CssColor(ColorKind kind, bool isWhiteDiscriminant, ValueKind value)
    {
        raw = (byte)(((!isWhiteDiscriminant) ? 1 : 0) << 7 | (int)kind);
        color = PackedColor.Transparent;
        named = RgbColor.NamedColors.BasicColors.Black;
        system = value;
    }

    /// <summary>
    /// Both are built as white discriminants, so bit 7 of raw is clear for them.
    /// </summary>
    public static readonly CssColor CurrentColor2 = new CssColor(ColorKind.CurrentColor, isWhiteDiscriminant: true, value: PackedColor.Transparent);
    public static readonly CssColor Transparent2 = new CssColor(ColorKind.Transparent, isWhiteDiscriminant: true, value: PackedColor.Transparent);

    /// <summary>
    /// Converts the color to a value of its CSS representation.
    /// </summary>
    /// <returns>A declaration value.</returns>
    /// <exception cref="System.InvalidOperationException">
    /// The discriminant of this value's <see cref="ColorKind"/> is not a known branch.
    /// </exception>
    public override string ToString()
    {
        string result;
        // A kind outside the six enum members falls to the default branch and throws
        // InvalidOperationException.
        switch (this.GetKind())
        {
            case ColorKind.CurrentColor:
                return StringTable.Lookup(678488375);

            case ColorKind.Transparent:
                return StringTable.Lookup(678488324);

            case ColorKind.SystemColor:
                return this.system.GetName();

            case ColorKind.NamedColor:
                if (RgbColor.NamedColors.TryGetName(this.named, out result))
                {
                    return result;
                }

                throw new InvalidOperationException(string.Format(StringTable.Lookup(678488426), this.named.ToString()));

            case ColorKind.ColorFunction:
                if (this.UsesPackedColor())
                {
                    return this.color.ToString();
                }

                return this.named.ToString();

            case ColorKind.HexColor:
                if (this.UsesPackedColor())
                {
                    return this.color.ToArgbString();
                }

                return this.named.ToHexString();

            default:
                throw new InvalidOperationException(StringTable.Lookup(678488065) + this.GetKind().ToString());
        }
    }

    /// <summary>
    /// Because color overlaps named and system, the first test compares the raw payload bytes
    /// whichever kind stored them.
    /// </summary>
    public bool Equals(CssColor other)
    {
        // Two values are equal if any of these hold:
        //  1) Have the same discriminants and their packed colours are equal.
        //  2) Have White discriminants.
        //  3) Both are of a colour-valued kind and resolve to the same ARGB value.
        if ((this.GetKind() == other.GetKind() && this.color == other.color)
         || (this.IsWhite() && other.IsWhite()))
        {
            return true;
        }

        // CurrentColor and SystemColor are left out here, so they can only match through the first
        // test above.
        bool thisHasArgb = this.HasArgb();
        bool otherHasArgb = other.HasArgb();
        return thisHasArgb & otherHasArgb && this.ToArgb() == other.ToArgb();
    }

    public static bool operator ==(CssColor color1, CssColor color2) =>
        color1.Equals(color2);

    public static bool operator !=(CssColor color1, CssColor color2) =>
        !color1.Equals(color2);

    public override bool Equals(object other) =>
        other is CssColor otherValue && this.Equals(otherValue);

    public override int GetHashCode() =>
        this.HasArgb()
            ? this.ToArgb().GetHashCode()
            : this.raw.GetHashCode() ^ this.color.GetHashCode();

    /// <summary>
    /// The colour-valued kinds, which Equals compares by ARGB value.
    /// </summary>
    private bool HasArgb() =>
        this.GetKind() == ColorKind.Transparent || this.GetKind() == ColorKind.NamedColor || this.GetKind() == ColorKind.HexColor || this.GetKind() == ColorKind.ColorFunction;
}
