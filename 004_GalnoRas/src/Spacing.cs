/*
 * Immutable pair of CSS lengths, reported as the border-spacing property. Instances come from
 * Create or Uniform, which validate both lengths, or from the unvalidated Default. Equality and
 * hashing use both lengths. Status and ToString give the shortest text form.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Two-axis spacing: horizontal first, vertical second. Create and Uniform reject unitless non-zero,
/// negative and percentage lengths.
/// </summary>
internal struct Spacing : IStatusSource, IEquatable<Spacing>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 _horizontalSpacing;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 _verticalSpacing;

    /// <summary>
    /// Default is default(Spacing), whose lengths never passed through Create's checks.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Spacing Default;

    private Spacing(CssLength2 horizontalSpacing, CssLength2 verticalSpacing)
    {
        _horizontalSpacing = horizontalSpacing;
        _verticalSpacing = verticalSpacing;
    }

    public CssProperty Progress => CssProperty.BorderSpacing;

    /// <summary>
    /// True only when both lengths are zero.
    /// </summary>
    public bool IsBusy => _horizontalSpacing.IsZero && _verticalSpacing.IsZero;

    public bool IsUniform() => _horizontalSpacing == _verticalSpacing;

    public CssLength2 Horizontal() => _horizontalSpacing;
    public CssLength2 Vertical() => _verticalSpacing;

    public string Status
    {
        get
        {
            // Yields "0" when both are zero, one length when both are equal, and otherwise
            // "horizontal vertical", using CssLength2's text form.
            if (IsBusy)
                return "0";
            if (IsUniform())
                return _horizontalSpacing.ToString();
            return $"{_horizontalSpacing} {_verticalSpacing}";
        }
    }

    public override string ToString()
    {
        return Status;
    }

    public bool Equals(Spacing other)
    {
        return _horizontalSpacing == other._horizontalSpacing && _verticalSpacing == other._verticalSpacing;
    }

    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj)) return false;
        // Accepts only a boxed Spacing, then compares it field by field through the typed Equals.
        return obj is Spacing && Equals((Spacing)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 before the XOR makes (a, b) and (b, a) hash differently.
            // Unchecked lets the product wrap instead of throwing.
            return (_horizontalSpacing.GetHashCode() * 397) ^ _verticalSpacing.GetHashCode();
        }
    }

    public static bool operator ==(Spacing left, Spacing right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Spacing left, Spacing right)
    {
        return !left.Equals(right);
    }

    public static Spacing Uniform(CssLength2 value)
    {
        return Create(value, value);
    }

    public static Spacing Create(CssLength2 value, CssLength2 value2)
    {
        // Rules are checked in a fixed order: unitless non-zero, then negative, then percentage,
        // with horizontal before vertical for each rule. For example, a percentage horizontal
        // value with a unitless 5 vertical value reports the vertical error first.
        if (value.IsUnitless && !value.IsZero)
            throw new ArgumentOutOfRangeException("horizontal", value, "Horizontal spacing cannot be a unitless non-zero value");
        if (value2.IsUnitless && !value2.IsZero)
            throw new ArgumentOutOfRangeException("vertical", value2, "Vertical spacing cannot be a unitless non-zero value");
        if (value.IsNegative)
            throw new ArgumentOutOfRangeException("horizontal", value, "Horizontal spacing cannot be a negative value");
        if (value2.IsNegative)
            throw new ArgumentOutOfRangeException("vertical", value2, "Vertical spacing cannot be a negative value");
        if (value.UnitType == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException("horizontal", value, "Horizontal spacing cannot be a percentage value");
        if (value2.UnitType == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException("vertical", value2, "Vertical spacing cannot be a percentage value");

        return new Spacing(value, value2);
    }
}
