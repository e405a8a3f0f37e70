/*
 * Holds the horizontal and vertical radii of a CSS rounded corner as one immutable value. Callers
 * get values only through Create, which validates both lengths, or through the shared Zero value.
 * The private constructor performs no checks. Equality, hashing and the == and != operators all
 * compare the two lengths component by component. Serialization writes the horizontal radius
 * first, then the vertical.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct BorderRadius : ICssDataType, System.IEquatable<ICssDataType>, System.IEquatable<BorderRadius>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length horizontalRadius;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length verticalRadius;

    /// <summary>
    /// Performs no validation; only Create (after its checks) and the Zero field call it.
    /// </summary>
    private BorderRadius(Length xRadius, Length yRadius)
    {
        this.horizontalRadius = xRadius;
        this.verticalRadius = yRadius;
    }

    /// <summary>
    /// Both components are Length.UnitlessZero, so IsZero returns true for this value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderRadius Zero = new BorderRadius(Length.UnitlessZero, Length.UnitlessZero);

    public Length GetHorizontal()
    {
        ref BorderRadius t = ref this;
        return t.horizontalRadius;
    }

    public Length GetVertical()
    {
        ref BorderRadius t = ref this;
        return t.verticalRadius;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsZero()
    {
        // Returns true only when both lengths report IsUnitlessZero; if the horizontal one does
        // not, the vertical one is never examined.
        if (horizontalRadius.IsUnitlessZero)
        {
            return verticalRadius.IsUnitlessZero;
        }
        return false;
    }

    /// <summary>
    /// Serializes both radii separated by a space.
    /// </summary>
    public string SerializeDefault()
    {
        var a = horizontalRadius;
        var b = verticalRadius;
        // Both radii are always written, even when they are equal. If the lengths serialize as 5px
        // and 10px, the result is "5px 10px".
        var result = a.SerializeDefault() + " " + b.SerializeDefault();
        return result;
    }

    /// <summary>
    /// <see cref="IEquatable{T}.Equals(T)"/>
    /// </summary>
    public bool Equals(BorderRadius other)
    {
        if (horizontalRadius.Equals(other.horizontalRadius))
        {
            return verticalRadius.Equals(other.verticalRadius);
        }
        return false;
    }

    /// <summary>
    /// <see cref="IEquatable{T}.Equals(T)"/>
    /// </summary>
    public bool Equals(ICssDataType other)
    {
        if (other == null)
        {
            return false;
        }
        // A boxed value of any other ICssDataType returns false. The cast unboxes a copy, and the
        // typed Equals then compares both radii.
        if (other is BorderRadius radius)
        {
            ref BorderRadius t = ref this;
            return t.Equals((BorderRadius)other);
        }
        return false;
    }

    /// <summary>
    /// <see cref="object.Equals(object)"/>
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is BorderRadius radius)
        {
            ref BorderRadius t = ref this;
            return t.Equals((BorderRadius)obj);
        }
        return false;
    }

    /// <summary>
    /// <see cref="object.GetHashCode"/>
    /// </summary>
    public override int GetHashCode()
    {
        var a = horizontalRadius;
        // Multiplying by 397 before the XOR makes a swapped pair such as (a, b) and (b, a) usually
        // hash differently. Equal values still hash equally because Equals compares the same two
        // fields.
        int accumulated = a.GetHashCode() * 397;
        a = verticalRadius;
        return accumulated ^ a.GetHashCode();
    }

    public static bool operator ==(BorderRadius a, BorderRadius b)
    {
        BorderRadius b2 = b;
        return a.Equals(b2);
    }

    public static bool operator !=(BorderRadius a, BorderRadius b)
    {
        BorderRadius b2 = b;
        return !a.Equals(b2);
    }

    public static BorderRadius Create(Length xRadius, Length yRadius)
    {
        // Checks run in a fixed order: unitless non-zero before negative, and x before y. The
        // first failure decides the exception. For example, a unitless 5 for xRadius throws for
        // xRadius even if yRadius is negative.
        if (xRadius.IsUnitlessNonZero)
        {
            string a = "xRadius";
            Length b = xRadius;
            throw new System.ArgumentOutOfRangeException(a, b, "x-radius cannot be a unitless non-zero value");
        }
        if (yRadius.IsUnitlessNonZero)
        {
            string a = "yRadius";
            Length b = yRadius;
            throw new System.ArgumentOutOfRangeException(a, b, "y-radius cannot be a unitless non-zero value");
        }
        if (xRadius.IsNegative)
        {
            string a = "xRadius";
            Length b = xRadius;
            throw new System.ArgumentOutOfRangeException(a, b, "x-radius cannot be a negative value");
        }
        if (yRadius.IsNegative)
        {
            throw new System.ArgumentOutOfRangeException("yRadius", yRadius, "y-radius cannot be a negative value");
        }

        return new BorderRadius(xRadius, yRadius);
    }
}
