/*
 * Wraps a single MeasureUnit as a CSS value in the Clear category. It counts as initial when the
 * unit is Variant1, renders the unit's name as its CSS text, and compares and hashes by the
 * wrapped unit alone.
 */
using System;

internal struct CssValue3 : IEquatable<CssValue3>, ICssValue
{
    private readonly MeasureUnit inner;

    private CssValue3(MeasureUnit inner) => this.inner = inner;

    public CssProperty GetCategory() => CssProperty.Clear;

    public bool IsInitial() => this.inner == MeasureUnit.Variant1;

    public string GetCssValue() => this.inner.ToName();

    public MeasureUnit GetInner() => this.inner;

    public bool Equals(CssValue3 other) => this.inner == other.inner;

    public override bool Equals(object obj) => !Validation.IsNull(obj) && obj is CssValue3 other && this.Equals(other);

    public static bool operator ==(CssValue3 left, CssValue3 right) => left.Equals(right);

    public static bool operator !=(CssValue3 left, CssValue3 right) => !left.Equals(right);

    public override int GetHashCode() => this.inner.GetHashCode();

    /// <summary>
    /// The constructor is private, so this is the only way to build an instance that wraps a chosen
    /// unit.
    /// </summary>
    public static CssValue3 FromInner(MeasureUnit inner) => new(inner);
}
