using System;

/// <summary>
/// Type-safe enumeration for 'text-decoration-thickness' CSS property.
/// </summary>
/// <remarks>See <see href="https://www.w3.org/TR/css-text-decor-4/#text-decoration-thickness-property">CSS Text Decoration Module Level 4</see> for details.</remarks>
internal struct TextDecorationThickness : IStatusSource, IEquatable<TextDecorationThickness>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte mode;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssLength2 length;
    /// <summary>
    /// Mode 0 is auto, 1 is from-font and 2 is a length. The length is only meaningful in mode 2.
    /// Keyword values carry unitless zero, so equality stays consistent. Only Auto, FromFont and
    /// FromLength call this, so every constructed value has mode 0, 1 or 2.
    /// </summary>
    private TextDecorationThickness(byte mode, CssLength2 length)
    {
        this.mode = mode;
        this.length = length;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationThickness Auto = new TextDecorationThickness(0, CssLength2.unitlessZero);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationThickness FromFont = new TextDecorationThickness(1, CssLength2.unitlessZero);

    /// <summary>
    /// Gets the CSS property this value belongs to.
    /// </summary>
    public CssProperty Progress => CssProperty.TextDecorationThickness;

    /// <summary>
    /// true, if this `text-decoration-thickness` CSS property is a 'auto'.
    /// </summary>
    public bool IsBusy => this.mode == 0;

    /// <summary>
    /// true, if this `text-decoration-thickness` CSS property is a 'from-font'.
    /// </summary>
    public bool IsFromFont() => this.mode == 1;

    /// <summary>
    /// true, if this `text-decoration-thickness` CSS property is a thickness length.
    /// </summary>
    public bool IsLength() => this.mode == 2;

    /// <summary>
    /// Gets underlying thickness length.
    /// </summary>
    /// <exception cref="InvalidOperationException">If this `text-decoration-thickness` CSS property is not a thickness length (see <see cref="IsLength"/> method).</exception>
    public CssLength2 GetLength()
    {
        return this.mode == 2 ? this.length : throw new InvalidOperationException("This 'text-decoration-thickness' property is not a length-defined");
    }

    /// <summary>
    /// Creates string-formatted representation of this `text-decoration-thickness` CSS property ('cssText' function).
    /// </summary>
    /// <exception cref="InvalidOperationException">If this `text-decoration-thickness` CSS property has an invalid state.</exception>
    public string Status
    {
        get
        {
            if (this.mode == 0) return "auto";
            if (this.mode == 1) return "from-font";
            if (this.mode == 2) return this.length.ToString();

            // Reached only for a mode outside 0 to 2, which no constructor call above produces.
            throw new InvalidOperationException("Internal error - this 'text-decoration-thickness' has invalid state");
        }
    }

    public override string ToString()
    {
        return this.Status;
    }

    #region overridden Equals() methods
    public bool Equals(TextDecorationThickness other)
    {
        return this.mode == other.mode && this.length == other.length;
    }

    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj)) return false;

        // Boxed values of any other type compare unequal.
        if (obj is TextDecorationThickness)
        {
            return this.Equals((TextDecorationThickness)obj);
        }
        else
        {
            return false;
        }
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 spreads the mode before the XOR with the length hash. For
            // example, mode 2 contributes 794.
            int hash = mode.GetHashCode() * 397;
            hash ^= length.GetHashCode();

            return hash;
        }
    }

    public static bool operator ==(TextDecorationThickness self, TextDecorationThickness struc) => self.Equals(struc);
    public static bool operator !=(TextDecorationThickness self, TextDecorationThickness struc) => !self.Equals(struc);

    #endregion

    #region factory methods

    public static TextDecorationThickness FromLength(CssLength2 length)
    {
        // Negative lengths and percentages are rejected.
        if (length.IsNegative())
        {
            throw new ArgumentOutOfRangeException("length", length, "Length or percentage cannot be negative");
        }

        // A unitless value is accepted only when it is zero: 0 passes, 2 throws.
        if (length.IsUnitlessNonZero())
        {
            throw new ArgumentOutOfRangeException("length", length, "Length cannot be unitless non-zero value");
        }

        return new TextDecorationThickness(2, length);
    }
    #endregion
}
