/*
 * Represents a CSS font-style keyword as a one-byte code shared through three instances: normal 0,
 * italic 1 and oblique 2. Status turns the code into its keyword, and TryParse maps a keyword back
 * without regard to case. Equality, hashing and the operators compare only the code. Progress
 * names CssProperty.FontStyle as the property, and IsBusy is true only for normal.
 */
using System;

internal struct FontStyle2 : IStatusSource, System.IEquatable<FontStyle2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte code;
    private FontStyle2(byte code)
    {
        this.code = code;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStyle2 Normal = new FontStyle2((byte)0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStyle2 Italic = new FontStyle2((byte)1);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FontStyle2 Oblique = new FontStyle2((byte)2);

    [System.Runtime.CompilerServices.SpecialName]
    public CssProperty Progress()
    {
        return CssProperty.FontStyle;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Boolean IsBusy()
    {
        ref FontStyle2 self = ref this;
        // True for Normal and for a default-initialized value, false for italic and oblique.
        return self.code == 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.String Status()
    {
        switch ((int)code)
        {
            case 0: return "normal";
            case 1: return "italic";
            case 2: return "oblique";
        }
        throw new System.InvalidOperationException(System.String.Format("Unexpected value \'{0}\' has occurred", (System.Object)(code)));
    }

    public System.Boolean Equals(FontStyle2 other)
    {
        ref FontStyle2 self = ref this;
        return self.code == other.code;
    }

    public override System.Boolean Equals(System.Object obj)
    {
        // null and values of any other type compare unequal.
        if (!ValueValidator.IsNull(obj) && obj is FontStyle2)
        {
            ref FontStyle2 self = ref this;
            return self.Equals((FontStyle2)obj);
        }
        return false;
    }

    public override System.Int32 GetHashCode()
    {
        return code.GetHashCode();
    }

    public static System.Boolean operator == (FontStyle2 left, FontStyle2 right)
    {
        return left.Equals(right);
    }

    public static System.Boolean operator != (FontStyle2 left, FontStyle2 right)
    {
        return !left.Equals(right);
    }

    public static System.Boolean TryParse(System.String text, out FontStyle2 style)
    {
        // Ordinal and case-insensitive: "ITALIC" matches, but text with surrounding spaces does
        // not.
        if ("normal".Equals(text, System.StringComparison.OrdinalIgnoreCase))
        {
            style = Normal;
            return true;
        }
        if ("italic".Equals(text, System.StringComparison.OrdinalIgnoreCase))
        {
            style = FontStyle2.Italic;
            return true;
        }
        if ("oblique".Equals(text, System.StringComparison.OrdinalIgnoreCase))
        {
            style = FontStyle2.Oblique;
            return true;
        }
        // Unmatched or null text leaves style set to Normal and returns false.
        style = FontStyle2.Normal;
        return false;
    }
}
