using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

/// <summary>
/// Represents a CSS shadow-effect, either box-shadow or text-shadow
/// </summary>
internal struct BoxShadowValue2 : IEquatable<BoxShadowValue2>, ICssDataType, IEquatable<ICssDataType>
{
    /// <summary>
    /// Bit flags for the optional parts: 0x08 inset, 0x04 blur radius, 0x02 spread radius, 0x01
    /// color. For example, an inset shadow with only a blur radius stores 0x0C.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte attributes;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length offsetX;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length offsetY;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length blurRadius;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length spreadRadius;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ArgbColor color;

    private BoxShadowValue2(
        byte attributes,
        Length offsetX,
        Length offsetY,
        Length blurRadius,
        Length spreadRadius,
        ArgbColor color)
    {
        this.attributes = attributes;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.blurRadius = blurRadius;
        this.spreadRadius = spreadRadius;
        this.color = color;
    }

    /// <summary>
    /// Creates an instance of the BoxShadowValue2 structure
    /// </summary>
    /// <param name="inset">If true, the shadow is inside the box</param>
    /// <param name="offsetX">The horizontal offset (it cannot be a unitless non-zero length)</param>
    /// <param name="offsetY">The vertical offset (it cannot be a unitless non-zero length)</param>
    /// <param name="blurRadius">The amount of blur (it cannot be a unitless non-zero length)</param>
    /// <param name="spreadRadius">The amount of spread (it cannot be a unitless non-zero length)</param>
    /// <param name="color">The color of the shadow</param>
    /// <returns>The initialized instance of the struct</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="offsetX"/> has a unitless non-zero value</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="offsetY"/> has a unitless non-zero value</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="blurRadius"/> has a unitless non-zero value</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="spreadRadius"/> has a unitless non-zero value</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="blurRadius"/> has a negative value</exception>
    public static BoxShadowValue2 Create(
        bool inset,
        Length offsetX,
        Length offsetY,
        Length blurRadius,
        Length spreadRadius,
        ArgbColor color)
    {
        // A unitless zero is accepted for every length, but a unitless non-zero number is
        // rejected.
        if (offsetX.IsUnitlessNonZero)
            throw new ArgumentOutOfRangeException(nameof(offsetX), offsetX, "offset-x cannot be a unitless non-zero value");

        if (offsetY.IsUnitlessNonZero)
            throw new ArgumentOutOfRangeException(nameof(offsetY), offsetY, "offset-y cannot be a unitless non-zero value");

        if (blurRadius.IsUnitlessNonZero)
            throw new ArgumentOutOfRangeException(nameof(blurRadius), blurRadius, "blur-radius cannot be a unitless non-zero value");

        if (spreadRadius.IsUnitlessNonZero)
            throw new ArgumentOutOfRangeException(nameof(spreadRadius), spreadRadius, "spread-radius cannot be a unitless non-zero value");

        // The sign is not checked on a unitless zero, which counts as a valid blur radius.
        if (!blurRadius.IsUnitlessZero && blurRadius.IsNegative)
            throw new ArgumentOutOfRangeException(nameof(blurRadius), blurRadius, "blur-radius cannot be a negative value");

        byte attrs = 0x00;

        if (inset)
            attrs |= 0x08;

        // A unitless zero blur is stored without its flag, so it is serialized only when a spread
        // radius follows it, and BlurRadius() throws for it.
        if (!blurRadius.IsUnitlessZero)
            attrs |= 0x04;

        if (!spreadRadius.IsUnitlessZero)
            attrs |= 0x02;

        // An unset color leaves the flag clear, so a default color is never written and Color()
        // throws.
        if (!color.IsUnset())
            attrs |= 0x01;

        return new BoxShadowValue2(attrs, offsetX, offsetY, blurRadius, spreadRadius, color);
    }

    /// <summary>
    /// Determines whether the shadow is inside the box
    /// </summary>
    /// <returns>Returns <see langword="true"/> if the shadow is inside the box, <see langword="false"/> otherwise</returns>
    public bool HasInset() => (this.attributes & 0x08) == 0x08;

    /// <summary>
    /// Determines whether the shadow has blur radius assigned
    /// </summary>
    /// <returns>Returns <see langword="true"/> if the shadow has blur radius assigned, <see langword="false"/> otherwise</returns>
    public bool HasBlurRadius() => (this.attributes & 0x04) == 0x04;

    /// <summary>
    /// Determines whether the shadow has spread radius assigned
    /// </summary>
    /// <returns>Returns <see langword="true"/> if the shadow has spread radius assigned, <see langword="false"/> otherwise</returns>
    public bool HasSpreadRadius() => (this.attributes & 0x02) == 0x02;

    /// <summary>
    /// Determines whether the shadow has a color assigned
    /// </summary>
    /// <returns>Returns <see langword="true"/> if the shadow has a color assigned, <see langword="false"/> otherwise</returns>
    public bool HasColor() => (this.attributes & 0x01) == 0x01;

    /// <summary>
    /// Gets the horizontal offset
    /// </summary>
    public Length OffsetX() => this.offsetX;

    /// <summary>
    /// Gets the vertical offset
    /// </summary>
    public Length OffsetY() => this.offsetY;

    /// <summary>
    /// Gets the blur radius (if specified during initialization of the struct)
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the instance of the struct was initialized without blur radius</exception>
    public Length BlurRadius()
    {
        // The flag is checked rather than returning the stored field, so a blur that was never
        // given cannot be read back as a real zero.
        if (!this.HasBlurRadius())
            throw new InvalidOperationException("Cannot obtain a blur-radius value, as it was not specified during initialization");

        return this.blurRadius;
    }

    /// <summary>
    /// Gets the spread radius (if specified during initialization of the struct)
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the instance of the struct was initialized without spread radius</exception>
    public Length SpreadRadius()
    {
        if (!this.HasSpreadRadius())
            throw new InvalidOperationException("Cannot obtain a spread-radius value, as it was not specified during initialization");

        return this.spreadRadius;
    }

    /// <summary>
    /// Gets the color of the shadow (if specified during initialization of the struct)
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the instance of the struct was initialized without color</exception>
    public ArgbColor Color()
    {
        if (!this.HasColor())
            throw new InvalidOperationException("Cannot obtain a color value, as it was not specified during initialization");

        return this.color;
    }

    /// <inheritdoc/>
    public bool IsUnset()
    {
        // The flag byte is checked first. Values from Create can still hold offsets, so every
        // stored field must be unset for the result to be true.
        if (this.attributes != 0x00)
            return false;

        if (!this.offsetX.IsUnset())
            return false;

        if (!this.offsetY.IsUnset())
            return false;

        if (!this.blurRadius.IsUnset())
            return false;

        if (!this.spreadRadius.IsUnset())
            return false;

        if (!this.color.IsUnset())
            return false;

        return true;
    }

    /// <summary>
    /// Serializes the current CSS data type into its string representation with the default value
    /// </summary>
    /// <returns>The serialized CSS data type</returns>
    public string SerializeDefault()
    {
        // box-shadow|text-shadow: inset? H-OFFSET V-OFFSET? blur-radius? spread-radius? color? | none
        //                             ^~~~~^ ^~~~~~~~~~~^ ^~~~~~~~~~^ ^~~~~~~~~~~~~~~^ ^~~~~~^
        return string.Format(
            "{0}{1} {2}{3}{4}{5}",
            this.HasInset() ? "inset " : string.Empty,
            this.offsetX.SerializeDefault(),
            this.offsetY.SerializeDefault(),
            (this.HasBlurRadius() || this.HasSpreadRadius()) ? " " + this.blurRadius.SerializeDefault() : string.Empty,
            this.HasSpreadRadius() ? " " + this.spreadRadius.SerializeDefault() : string.Empty,
            this.HasColor() ? " " + this.color.SerializeDefault() : string.Empty);
    }

    /// <inheritdoc/>
    public bool Equals(BoxShadowValue2 other) =>
        this.attributes == other.attributes &&
        this.offsetX == other.offsetX &&
        this.offsetY == other.offsetY &&
        this.blurRadius == other.blurRadius &&
        this.spreadRadius == other.spreadRadius &&
        this.color == other.color;

    /// <inheritdoc/>
    public bool Equals(ICssDataType other)
    {
        if (other == null)
            return false;

        // Boxed shadows are unwrapped here and compared field by field. Any other ICssDataType is
        // never equal.
        if (other is BoxShadowValue2 shadow)
            return this.Equals(shadow);

        return false;
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (obj is BoxShadowValue2 shadow)
            return this.Equals(shadow);

        return false;
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Overflow from the multiplications wraps instead of throwing. Every field that Equals
        // compares goes into the hash, so equal values hash alike.
        unchecked
        {
            int hashCode = this.attributes.GetHashCode();
            hashCode = (hashCode * 397) ^ this.offsetX.GetHashCode();
            hashCode = (hashCode * 397) ^ this.offsetY.GetHashCode();
            hashCode = (hashCode * 397) ^ this.blurRadius.GetHashCode();
            hashCode = (hashCode * 397) ^ this.spreadRadius.GetHashCode();
            hashCode = (hashCode * 397) ^ this.color.GetHashCode();
            return hashCode;
        }
    }

    /// <inheritdoc/>
    public static bool operator ==(BoxShadowValue2 a, BoxShadowValue2 b) => a.Equals(b);

    /// <inheritdoc/>
    public static bool operator !=(BoxShadowValue2 a, BoxShadowValue2 b) => !a.Equals(b);
}
