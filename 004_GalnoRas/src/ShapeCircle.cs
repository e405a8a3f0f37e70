/*
 * Models a CSS circle() basic shape with an optional radius and an optional position, and the
 * setters and Create keep at least one of the two non-null. The parameterless constructor starts
 * with a unitless zero radius and no position, which is the state IsDefault recognises.
 * SerializeDefault builds the circle() text from whichever parts are present. Every equality entry
 * point, the operators included, goes through AreEqual, which compares both nullable parts by
 * whether they are present and then by value.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

#region ShapeCircle

/// <summary>
/// https://www.w3.org/TR/css-shapes-1/#basic-shape-serialization
/// </summary>
internal sealed class ShapeCircle : ICssValue2, ICssDataType, IEquatable<ICssDataType>, IEquatable<ShapeCircle>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Length? shapeRadius;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BackgroundPosition? position;

    internal ShapeCircle()
    {
        // Position stays null, which gives the one state that IsDefault accepts.
        this.shapeRadius = Length.UnitlessZero;
    }

    private ShapeCircle(Length? shapeRadius, BackgroundPosition? position)
    {
        this.shapeRadius = shapeRadius;
        this.position = position;
    }

    internal Length? ShapeRadius()
    {
        return this.shapeRadius;
    }

    /// <summary>
    /// This overload takes a Length and sets the radius. It rejects null only while position is
    /// also null, so both parts can never be cleared, and it applies the same negative and unitless
    /// non-zero checks as Create.
    /// </summary>
    internal void Position(Length? value)
    {
        if (!value.HasValue && !this.position.HasValue)
        {
            throw new ArgumentNullException("value", "Cannot set NULL value for shape-radius, because position is also NULL. Specify non-NULL position first.");
        }

        if (value.HasValue && value.Value.IsNegative)
        {
            throw new ArgumentOutOfRangeException("value", value.Value, "Negative length values are prohibited");
        }

        if (value.HasValue && value.Value.IsUnitlessNonZero)
        {
            throw new ArgumentOutOfRangeException("value", value.Value, "Unitless non-zero length values are prohibited");
        }

        this.shapeRadius = value;
    }

    internal BackgroundPosition? Position()
    {
        return this.position;
    }

    internal void Position(BackgroundPosition? value)
    {
        // Position can be cleared only while a radius is set, so one of the two parts always
        // remains.
        if (!value.HasValue && !this.shapeRadius.HasValue)
        {
            throw new ArgumentNullException("value", "Cannot set NULL value for position, because shape-radius is also NULL. Specify non-NULL shape-radius first.");
        }

        this.position = value;
    }

    [SpecialName]
    public bool IsDefault()
    {
        // True only for a unitless zero radius with no position, the state the internal
        // constructor creates.
        return !this.position.HasValue && this.shapeRadius.HasValue && this.shapeRadius.Value.IsUnitlessZero;
    }

    public string SerializeDefault()
    {
        string radius = !this.shapeRadius.HasValue ? null : this.shapeRadius.Value.SerializeDefault();
        string at = !this.position.HasValue ? null : this.position.Value.SerializeDefault();

        // A radius text R with a position text P gives "circle(R at P)". If only one part is
        // present, the matching shorter form is used.
        if (radius == null && at != null)
        {
            return string.Format("circle(at {0})", at);
        }

        if (radius != null && at == null)
        {
            return string.Format("circle({0})", radius);
        }

        return string.Format("circle({0} at {1})", radius, at);
    }

    private static bool AreEqual(ShapeCircle left, ShapeCircle right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return false;
        }

        Length? leftRadius = left.shapeRadius;
        Length? rightRadius = right.shapeRadius;

        // Radii match when both are absent, or when both are present and equal; only then are the
        // positions compared in the same way.
        if (leftRadius.HasValue == rightRadius.HasValue && (!leftRadius.HasValue || leftRadius.GetValueOrDefault() == rightRadius.GetValueOrDefault()))
        {
            BackgroundPosition? leftPosition = left.position;
            BackgroundPosition? rightPosition = right.position;

            if (leftPosition.HasValue != rightPosition.HasValue)
            {
                return false;
            }

            if (!leftPosition.HasValue)
            {
                return true;
            }

            return leftPosition.GetValueOrDefault() == rightPosition.GetValueOrDefault();
        }

        return false;
    }

    public bool Equals(ShapeCircle other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<ICssDataType>.Equals(ICssDataType other)
    {
        return this.MatchesDataType(other);
    }

    public bool MatchesDataType(ICssDataType other)
    {
        // The as cast gives null for any other data type, and AreEqual returns false against null,
        // so a non-circle never matches.
        return AreEqual(this, other as ShapeCircle);
    }

    public bool IsEqualTo(ICssValue2 other)
    {
        return AreEqual(this, other as ShapeCircle);
    }

    public override bool Equals(object obj)
    {
        return obj != null && AreEqual(this, obj as ShapeCircle);
    }

    public static bool operator ==(ShapeCircle left, ShapeCircle right)
    {
        // AreEqual handles null operands: two nulls are equal, while one null against an instance
        // is not.
        return AreEqual(left, right);
    }

    public static bool operator !=(ShapeCircle left, ShapeCircle right)
    {
        return !AreEqual(left, right);
    }

    public static ShapeCircle Create(Length? shapeRadius, BackgroundPosition? position)
    {
        // Throws only when both parts are null; either part alone is accepted.
        if (!shapeRadius.HasValue && !position.HasValue)
        {
            throw new ArgumentException("At least one argument should be null");
        }

        // These radius rules match the Length setter: negative values and unitless non-zero values
        // throw, while a unitless zero passes.
        if (shapeRadius.HasValue && shapeRadius.Value.IsNegative)
        {
            throw new ArgumentOutOfRangeException("shapeRadius", shapeRadius.Value, "Negative radius values are prohibited");
        }

        if (shapeRadius.HasValue && shapeRadius.Value.IsUnitlessNonZero)
        {
            throw new ArgumentOutOfRangeException("shapeRadius", shapeRadius.Value, "Unitless non-zero radius values are prohibited");
        }

        return new ShapeCircle(shapeRadius, position);
    }
}
#endregion
