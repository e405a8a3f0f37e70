/*
 * Holds an immutable shadow value with two offsets and an optional blur radius and color, built
 * only through four validating factories. A kind byte records which optional parts were given: 0
 * for offsets only, 1 with blur, 2 with color and 3 with both. HasBlurRadius and HasColor read
 * that byte, and the blur and color getters throw when their part is absent. Equality and hashing
 * include the kind, so values with the same numbers but different parts given stay distinct.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct BoxShadowValue3 : IEquatable<BoxShadowValue3>, ICssDataType, IEquatable<ICssDataType>
{
    /// <summary>
    /// Kinds without a blur store Length.UnitlessZero and kinds without a color store Transparent.
    /// These stored values still feed equality and hashing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Length offsetX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Length offsetY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Length blurRadius;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ArgbColor color;

    private BoxShadowValue3(byte kind,
                  Length offsetX,
                  Length offsetY,
                  Length blurRadius,
                  ArgbColor color)
    {
        this.kind = kind;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.blurRadius = blurRadius;
        this.color = color;
    } // .ctor

    // Properties

    [SpecialName]
    public bool IsEmpty()
    {
        // Only the offsets-only kind can be empty, and only when both offsets are unitless zero. A
        // zero shadow with a blur or color is not empty.
        if (kind == 0)
            return offsetX.IsUnitlessZero && offsetY.IsUnitlessZero;
        return false;
    }

    public bool HasBlurRadius() {
        // True for kind 1 or 3.
        if (this.kind != (byte)1)
            return this.kind == (byte)3;
        return true;
    } // HasBlurRadius

    public bool HasColor()
    {
        // True for kind 2 or 3.
        if ((int)this.kind != 2)
            return (int)this.kind == 3;
        return true;
    } // HasColor

    public Length GetOffsetX() => offsetX; // OffsetX

    public Length GetOffsetY() => offsetY; // OffsetY

    public Length GetBlurRadius()
    {
        if (!this.HasBlurRadius())
            throw new InvalidOperationException(
                "Cannot obtain a blur-radius value, as it was not specified during initialization");
        return this.blurRadius;
    } // BlurRadius

    public ArgbColor GetColor()
    {
        if (!this.HasColor())
            throw new InvalidOperationException("Cannot obtain a color value, as it was not specified during initialization");
        return this.color;
    } // Color

    // Methods

    public string SerializeDefault() => string.Format("{0} {1}{2}{3}",
                                                      offsetX.SerializeDefault(),
                                                      offsetY.SerializeDefault(),
                                                      this.HasBlurRadius() ? " " + GetBlurRadius().SerializeDefault() : string.Empty,
                                                      this.HasColor() ? " " + GetColor().SerializeDefault() : string.Empty);

    /// <summary>
    /// The kind is compared first, so two values with equal numbers but different given parts are
    /// unequal.
    /// </summary>
    private static bool AreEqual(BoxShadowValue3 a, BoxShadowValue3 b) {
        if (a.kind == b.kind &&
            a.offsetX == b.offsetX &&
                a.offsetY == b.offsetY &&
                    a.blurRadius == b.blurRadius)
            return a.color == b.color;
        return false;
    }

    /// <summary>
    /// Null, or any object that is not a BoxShadowValue3 (including another ICssDataType), is
    /// unequal. Otherwise the object is unboxed and the same five fields are compared as in the
    /// typed overload.
    /// </summary>
    private static bool AreEqual(BoxShadowValue3 a, object b) {
        if (!(b is BoxShadowValue3))
            return false;
        BoxShadowValue3 shadow = (BoxShadowValue3)b;
        if (a.kind == shadow.kind && a.offsetX == shadow.offsetX && a.offsetY == shadow.offsetY && a.blurRadius == shadow.blurRadius)
            return a.color == shadow.color;
        return false;
    }

    // IEquatable<BoxShadowValue3>

    public bool Equals(BoxShadowValue3 other) => AreEqual(this, other);

    // IEquatable<ICssDataType>

    public bool Equals(ICssDataType other) => AreEqual(this, (object)other);

    // Object

    public override bool Equals(object obj) => AreEqual(this, obj);

    public override int GetHashCode()
    {
        // Folds the five fields by multiplying the running value by 397 and XOR-ing in the next
        // field's hash, so field order affects the result. It uses the same fields as AreEqual, so
        // equal values get equal hashes.
        return ((((((this.kind.GetHashCode()
                 * 397
                ) ^ offsetX.GetHashCode()
               ) * 397
              ) ^ offsetY.GetHashCode()
             ) * 397
             ^ blurRadius.GetHashCode()
            ) * 397
            ) ^ color.GetHashCode();
    } // GetHashCode

    // Operators

    public static bool operator ==(BoxShadowValue3 a, BoxShadowValue3 b) => a.Equals(b);

    /// <summary>
    /// Both operators go through Equals, so they agree with AreEqual.
    /// </summary>
    public static bool operator !=(BoxShadowValue3 a, BoxShadowValue3 b) => !a.Equals(b);

    // Non-public

    private static void ValidateOffsets(Length offsetX, Length offsetY)
    {
        // Unitless zero is accepted, but any other unitless value and any percentage is rejected.
        // Each offset is checked in turn, and the offending value is attached to the exception.
        if (offsetX.IsUnitlessNonZero)
            throw new ArgumentOutOfRangeException("offsetX", (object)offsetX, "Unitless non-zero values are prohibited");
        if (offsetY.IsUnitlessNonZero)
            throw new ArgumentOutOfRangeException("offsetY", (object)offsetY, "Unitless non-zero values are prohibited");
        if (offsetX.UnitType == Length.Unit.Percent)
            throw new ArgumentOutOfRangeException("offsetX", (object)offsetX, "Percentage values are prohibited");
        if (offsetY.UnitType == Length.Unit.Percent)
            throw new ArgumentOutOfRangeException("offsetY", (object)offsetY, "Percentage values are prohibited");
    }

    private static void ValidateBlurRadius(Length blurRadius)
    {
        // The blur radius follows the offset rules plus a ban on negative values; the offsets
        // themselves may be negative.
        if (blurRadius.IsUnitlessNonZero)
            throw new ArgumentOutOfRangeException("blurRadius", (object)blurRadius, "Unitless non-zero values are prohibited");
        if (blurRadius.UnitType == Length.Unit.Percent)
            throw new ArgumentOutOfRangeException("blurRadius", (object)blurRadius, "Percentage values are prohibited");
        if (blurRadius.IsNegative)
            throw new ArgumentOutOfRangeException("blurRadius", (object)blurRadius, "Negative values are prohibited");
    }

    /// <summary>
    /// Each factory checks its inputs before constructing, so every stored length has passed
    /// validation.
    /// </summary>
    public static BoxShadowValue3 CreateOffset(Length offsetX, Length offsetY) {
        ValidateOffsets(offsetX, offsetY);
        return new BoxShadowValue3((byte)0, offsetX, offsetY, Length.UnitlessZero, ArgbColor.KnownColors.Transparent);
    }

    public static BoxShadowValue3 CreateWithBlur(
                                  Length offsetX,
                                  Length offsetY,
                                  Length blurRadius) {
        ValidateOffsets(offsetX, offsetY);
        ValidateBlurRadius(blurRadius);
        return new BoxShadowValue3((byte)1, offsetX, offsetY, blurRadius, ArgbColor.KnownColors.Transparent);
    }

    public static BoxShadowValue3 CreateWithColor(
                                  Length offsetX,
                                  Length offsetY,
                                  ArgbColor color) {
        // Only the offsets are checked here, because this code places no rule on the color.
        ValidateOffsets(offsetX, offsetY);
        return new BoxShadowValue3((byte)2, offsetX, offsetY, Length.UnitlessZero, color);
    }

    public static BoxShadowValue3 CreateFull(
                                  Length offsetX,
                                  Length offsetY,
                                  Length blurRadius,
                                  ArgbColor color) {
        ValidateOffsets(offsetX, offsetY);
        ValidateBlurRadius(blurRadius);
        return new BoxShadowValue3((byte)3, offsetX, offsetY, blurRadius, color);
    }
}
