using System;
using System.Diagnostics;
using GalnoRas.Viewer.Drawing;

// ReSharper disable CheckNamespace

/// <summary>
/// <para>Represents a drop shadow effect.</para>
/// </summary>
/// <remarks>
/// <para>A drop shadow mimics a shadow cast by the object beneath an imaginary light source, allowing the viewer to
/// perceive that object as a separate entity from its background.</para>
/// </remarks>
internal struct ShadowEffect2 : IEquatable<ShadowEffect2>, IEquatableText, IEquatable<IEquatableText>
{
    /// <summary>
    /// Encodes which optional parts were given: 0 is offsets only, 1 adds a blur radius, 2 adds a
    /// color, 3 adds both. HasBlurRadius, HasColor, HashKey and equality all depend on these four
    /// values.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte _type;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly CssLength2 _offsetX;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly CssLength2 _offsetY;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly CssLength2 _blurRadius;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly Argb32Color _color;

    /// <summary>
    /// Private so that every instance comes from a factory method, which validates the lengths
    /// before this stores them.
    /// </summary>
    ShadowEffect2(byte type, CssLength2 offsetX, CssLength2 offsetY, CssLength2 blurRadius, Argb32Color color)
    {
        _type = type;
        _offsetX = offsetX;
        _offsetY = offsetY;
        _blurRadius = blurRadius;
        _color = color;
    }

    /// <summary>
    /// Determines whether only horizontal and vertical offsets are specified, and both of them are unitless zeros.
    /// </summary>
    public bool HashKey()
    {
        // Only the offsets-only kind can qualify. A blurred or colored shadow with zero offsets
        // still returns false.
        if (_type == 0)
            return _offsetX.IsUnitlessZero() && _offsetY.IsUnitlessZero();
        return false;
    }

    /// <summary>
    /// Determines whether a blur radius value is specified in conjunction with horizontal and vertical offsets.
    /// </summary>
    public bool HasBlurRadius() => _type == 1 || _type == 3;

    /// <summary>
    /// Gets a value indicating whether a color is specified in conjunction with horizontal and vertical offsets.
    /// </summary>
    public bool HasColor() => _type == 2 || _type == 3;

    /// <summary>
    /// Gets a value that indicates horizontal offset of a shadow from an object.
    /// </summary>
    public CssLength2 GetOffsetX() => _offsetX;

    /// <summary>
    /// Gets a value that indicates vertical offset of a shadow from an object.
    /// </summary>
    public CssLength2 GetOffsetY() => _offsetY;

    /// <summary>
    /// Gets a value that indicates amount of blur size of a shadow.
    /// </summary>
    /// <exception cref="InvalidOperationException">When <see cref="HasBlurRadius"/> yields <c>false</c>.</exception>
    public CssLength2 GetBlurRadius()
    {
        if (!HasBlurRadius())
            throw new InvalidOperationException("Cannot obtain a blur-radius value, as it was not specified during initialization");
        return _blurRadius;
    }

    /// <summary>
    /// Gets a value that indicates color to paint a shadowy area.
    /// </summary>
    /// <exception cref="InvalidOperationException">When <see cref="HasColor"/> yields <c>false</c>.</exception>
    public Argb32Color GetColor()
    {
        if (!HasColor())
            throw new InvalidOperationException("Cannot obtain a color value, as it was not specified during initialization");
        return _color;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // Absent parts are dropped together with their leading space, so there is never a trailing
        // blank. The layout is offset X, offset Y, then blur radius if present, then color if
        // present.
        return string.Format("{0} {1}{2}{3}", _offsetX.ToString(), _offsetY.ToString(),
            HasBlurRadius() ? " " + GetBlurRadius() : string.Empty,
            HasColor() ? " " + GetColor() : string.Empty);
    }

    /// <summary>
    /// Compares all five fields, including the unused blur and color slots. This works because the
    /// factories always fill those slots with CssLength2.Zero and Argb32Color.Transparent.
    /// </summary>
    static bool Equals(ShadowEffect2 x, ShadowEffect2 y)
        =>  x._type == y._type && x._offsetX == y._offsetX &&
            x._offsetY == y._offsetY && x._blurRadius == y._blurRadius && x._color == y._color;

    /// <summary>
    /// Used by the IEquatableText and object overloads. Any other type, or null, yields false. The
    /// kind is compared too, so CreateOffset(x, y) never equals CreateColored(x, y,
    /// Argb32Color.Transparent).
    /// </summary>
    static bool Equals(ShadowEffect2 x, object y)
    {
        if (!(y is ShadowEffect2 that))
            return false;

        return 
            x._type == that._type && x._offsetX == that._offsetX &&
            x._offsetY == that._offsetY && x._blurRadius == that._blurRadius && x._color == that._color;
    }

    /// <inheritdoc />
    public bool Equals(ShadowEffect2 other) => Equals(this, other);

    /// <inheritdoc />
    public bool Equals(IEquatableText other) => Equals(this, (object) other);

    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(this, obj);

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Multiplying by 397 can overflow; unchecked makes it wrap instead of throwing. It hashes
        // the same fields that Equals compares, so equal values get equal hashes.
        unchecked
        {
            var hashCode = _type.GetHashCode();
            hashCode = (hashCode * 397) ^ _offsetX.GetHashCode();
            hashCode = (hashCode * 397) ^ _offsetY.GetHashCode();
            hashCode = (hashCode * 397) ^ _blurRadius.GetHashCode();
            hashCode = (hashCode * 397) ^ _color.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Determines whether two specified <see cref="ShadowEffect2"/> objects are equal.
    /// </summary>
    /// <returns><c>true</c> if <paramref name="a"/> and <paramref name="b"/> represent the same instance values;
    /// otherwise, <c>false</c>.</returns>
    public static bool operator ==(ShadowEffect2 a, ShadowEffect2 b) => a.Equals(b);

    /// <summary>
    /// Determines whether two specified <see cref="ShadowEffect2"/> objects are not equal.
    /// </summary>
    /// <returns><c>true</c> if <paramref name="a"/> and <paramref name="b"/> do not represent same instance's state;
    /// otherwise, <c>false</c>.</returns>
    public static bool operator !=(ShadowEffect2 a, ShadowEffect2 b) => !a.Equals(b);

    /// <summary>
    /// Rejects offsets for which IsUnityType holds, and percentage offsets. Negative offsets are
    /// allowed. X is checked before Y, so when both are invalid the exception names offsetX.
    /// </summary>
    static void Validate(CssLength2 offsetX, CssLength2 offsetY)
    {
        if (offsetX.IsUnityType())
            throw new ArgumentOutOfRangeException(nameof(offsetX), offsetX, "Unitless non-zero values are prohibited");
        if (offsetY.IsUnityType())
            throw new ArgumentOutOfRangeException(nameof(offsetY), offsetY, "Unitless non-zero values are prohibited");
        if (offsetX.DimensionType == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException(nameof(offsetX), offsetX, "Percentage values are prohibited");
        if (offsetY.DimensionType == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException(nameof(offsetY), offsetY, "Percentage values are prohibited");
    }

    /// <summary>
    /// The blur radius follows the offset rules and must also not be negative.
    /// </summary>
    static void Validate(CssLength2 blurRadius)
    {
        if (blurRadius.IsUnityType())
            throw new ArgumentOutOfRangeException(nameof(blurRadius), blurRadius, "Unitless non-zero values are prohibited");
        if (blurRadius.DimensionType == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException(nameof(blurRadius), blurRadius, "Percentage values are prohibited");
        if (blurRadius.IsNegative())
            throw new ArgumentOutOfRangeException(nameof(blurRadius), blurRadius, "Negative values are prohibited");
    }

    /// <summary>
    /// Represents a bare minimum combination of horizontal and vertical offsets.
    /// </summary>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    /// <returns>A new instance of a <see cref="ShadowEffect2"/> object.</returns>
    /// <remarks>
    /// <para>If either of specified <paramref name="offsetX"/> or <paramref name="offsetY"/> does not satisfy following
    /// constraints, an <see cref="ArgumentOutOfRangeException"/> exception is thrown:</para>
    /// <list type="bullet">
    /// <item><description>specifying any of these arguments with a unitless non-zero value is unacceptable</description></item>
    /// <item><description>specifying any of these arguments with a percentage value is unacceptable</description></item>
    /// <item><description>specifying any of these arguments with a negative value is accepted</description></item>
    /// </list>
    /// </remarks>
    public static ShadowEffect2 CreateOffset(CssLength2 offsetX, CssLength2 offsetY)
    {
        Validate(offsetX, offsetY);
        // Filling the unused slots with fixed values keeps equality and hashing independent of
        // them.
        return new ShadowEffect2(0, offsetX, offsetY, CssLength2.Zero, Argb32Color.Transparent);
    }
    
    /// <summary>
    /// Represents a combination of horizontal and vertical offsets that contains a blur radius expression.
    /// </summary>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    /// <param name="blurRadius"></param>
    /// <returns>A new instance of a <see cref="ShadowEffect2"/> object.</returns>
    /// <remarks>
    /// <para>If <paramref name="offsetX"/>, <paramref name="offsetY"/> or
    /// <paramref name="blurRadius"/> does not satisfy following constraints, an <see cref="ArgumentOutOfRangeException"/> exception is thrown:</para>
    /// <list type="bullet">
    /// <item><description>specifying any of these arguments with a unitless non-zero value is unacceptable</description></item>
    /// <item><description>specifying <paramref name="offsetX"/> or <paramref name="offsetY"/> with a percentage value is unacceptable</description></item>
    /// <item><description>specifying <paramref name="blurRadius"/> with a percentage value is unacceptable</description></item>
    /// <item><description>specifying <paramref name="offsetX"/> or <paramref name="offsetY"/> with a negative value is acceptable</description></item>
    /// <item><description>specifying <paramref name="blurRadius"/> with a negative value is unacceptable</description></item>
    /// </list>
    /// </remarks>
    public static ShadowEffect2 CreateBlurred(CssLength2 offsetX, CssLength2 offsetY, CssLength2 blurRadius)
    {
        // Offsets are validated before the blur radius, which decides which exception surfaces
        // when several arguments are invalid.
        Validate(offsetX, offsetY);
        Validate(blurRadius);
        return new ShadowEffect2(1, offsetX, offsetY, blurRadius, Argb32Color.Transparent);
    }

    /// <summary>
    /// Represents a combination of horizontal and vertical offsets, supplied by a color expression.
    /// </summary>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    /// <param name="color"></param>
    /// <returns>A new instance of a <see cref="ShadowEffect2"/> object.</returns>
    /// <remarks>
    /// <para>If either of specified <paramref name="offsetX"/> or <paramref name="offsetY"/> does not satisfy following
    /// constraints, an <see cref="ArgumentOutOfRangeException"/> exception is thrown:</para>
    /// <list type="bullet">
    /// <item><description>specifying any of these arguments with a unitless non-zero value is unacceptable</description></item>
    /// <item><description>specifying any of these arguments with a percentage value is unacceptable</description></item>
    /// <item><description>specifying any of these arguments with a negative value is accepted</description></item>
    /// </list>
    /// </remarks>
    public static ShadowEffect2 CreateColored(CssLength2 offsetX, CssLength2 offsetY, Argb32Color color)
    {
        // The color is not validated. Any Argb32Color, including Transparent, is accepted.
        Validate(offsetX, offsetY);
        return new ShadowEffect2(2, offsetX, offsetY, CssLength2.Zero, color);
    }

    /// <summary>
    /// Represents a combination of horizontal and vertical offsets, which contains a blur radius,
    /// and is supplied by a color expression.
    /// </summary>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    /// <param name="blurRadius"></param>
    /// <param name="color"></param>
    /// <returns>A new instance of a <see cref="ShadowEffect2"/> object.</returns>
    /// <remarks>
    /// <para>If <paramref name="offsetX"/>, <paramref name="offsetY"/> or
    /// <paramref name="blurRadius"/> does not satisfy following constraints, an <see cref="ArgumentOutOfRangeException"/> exception is thrown:</para>
    /// <list type="bullet">
    /// <item><description>specifying any of these arguments with a unitless non-zero value is unacceptable</description></item>
    /// <item><description>specifying <paramref name="offsetX"/> or <paramref name="offsetY"/> with a percentage value is unacceptable</description></item>
    /// <item><description>specifying <paramref name="blurRadius"/> with a percentage value is unacceptable</description></item>
    /// <item><description>specifying <paramref name="offsetX"/> or <paramref name="offsetY"/> with a negative value is acceptable</description></item>
    /// <item><description>specifying <paramref name="blurRadius"/> with a negative value is unacceptable</description></item>
    /// </list>
    /// </remarks>
    public static ShadowEffect2 CreateBlurredColored(CssLength2 offsetX, CssLength2 offsetY, CssLength2 blurRadius, Argb32Color color)
    {
        Validate(offsetX, offsetY);
        Validate(blurRadius);
        return new ShadowEffect2(3, offsetX, offsetY, blurRadius, color);
    }
}
