/*
 * Immutable CSS box-shadow value made of two offsets, an optional blur radius, spread radius and
 * color, and an inset switch. Create validates the lengths and records in a flags byte which
 * optional parts were given. The getters for optional parts throw when their flag is clear.
 * ToString writes the parts in CSS order and skips absent ones. Equality and hashing cover the
 * flags and every field.
 */
using System;
using System.Diagnostics;
using GalnoRas.Viewer.Drawing;

internal struct BoxShadow : IEquatable<BoxShadow>, IEquatableText, IEquatable<IEquatableText>
{
    /// <summary>
    /// Each flag uses its own bit so they can be combined; an inset shadow with a color has flags 8
    /// | 1 = 9.
    /// </summary>
    private const byte InsetFlag = 8;
    private const byte BlurRadiusFlag = 4;
    private const byte SpreadRadiusFlag = 2;
    private const byte ColorFlag = 1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 offsetX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 offsetY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 blurRadius;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 spreadRadius;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Argb32Color color;

    private BoxShadow(byte flags, CssLength2 offsetX, CssLength2 offsetY, CssLength2 blurRadius, CssLength2 spreadRadius, Argb32Color color)
    {
        this.flags = flags;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.blurRadius = blurRadius;
        this.spreadRadius = spreadRadius;
        this.color = color;
    }

    public bool IsInset()
    {
        return (flags & InsetFlag) == InsetFlag;
    }

    public bool HasBlurRadius()
    {
        return (flags & BlurRadiusFlag) == BlurRadiusFlag;
    }

    public bool HasSpreadRadius()
    {
        return (flags & SpreadRadiusFlag) == SpreadRadiusFlag;
    }

    public bool HasColor()
    {
        return (flags & ColorFlag) == ColorFlag;
    }

    public CssLength2 GetOffsetX()
    {
        return offsetX;
    }

    public CssLength2 GetOffsetY()
    {
        return offsetY;
    }

    /// <summary>
    /// Throws unless Create received a non-empty blur radius, so callers should check HasBlurRadius
    /// first; the spread and color getters below follow the same rule.
    /// </summary>
    public CssLength2 GetBlurRadius()
    {
        if (!HasBlurRadius())
        {
            throw new InvalidOperationException("Cannot obtain a blur-radius value, as it was not specified during initialization");
        }
        return blurRadius;
    }

    public CssLength2 GetSpreadRadius()
    {
        if (!HasSpreadRadius())
        {
            throw new InvalidOperationException("Cannot obtain a spread-radius value, as it was not specified during initialization");
        }
        return spreadRadius;
    }

    public Argb32Color GetColor()
    {
        if (!HasColor())
        {
            throw new InvalidOperationException("Cannot obtain a color value, as it was not specified during initialization");
        }
        return color;
    }

    /// <summary>
    /// True only when no flag is set and every component reports its own HashKey or empty state, as
    /// in a default-constructed struct.
    /// </summary>
    public bool HashKey
    {
        get
        {
            return flags == 0
                && offsetX.HashKey
                && offsetY.HashKey
                && blurRadius.HashKey
                && spreadRadius.HashKey
                && color.GetEmptyState();
        }
    }

    /// <summary>
    /// Offsets that print as 2px and 3px, with inset and a 4px blur but no spread or color, give
    /// "inset 2px 3px 4px". Each optional part brings its own leading space only when its flag is
    /// set.
    /// </summary>
    public override string ToString()
    {
        return string.Format(
            "{0}{1} {2}{3}{4}{5}",
            IsInset() ? "inset " : string.Empty,
            offsetX.ToString(),
            offsetY.ToString(),
            HasBlurRadius() ? " " + blurRadius.ToString() : string.Empty,
            HasSpreadRadius() ? " " + spreadRadius.ToString() : string.Empty,
            HasColor() ? " " + color.ToString() : string.Empty);
    }

    /// <summary>
    /// Comparing the flags byte means two shadows with identical lengths and color still differ if
    /// only one of them is inset.
    /// </summary>
    public bool Equals(BoxShadow other)
    {
        return flags == other.flags
            && offsetX == other.offsetX
            && offsetY == other.offsetY
            && blurRadius == other.blurRadius
            && spreadRadius == other.spreadRadius
            && color == other.color;
    }

    public bool Equals(IEquatableText other)
    {
        if (other == null)
        {
            return false;
        }
        // Succeeds only when the interface reference holds a boxed BoxShadow; any other
        // IEquatableText implementation compares unequal.
        if (!(other is BoxShadow))
        {
            return false;
        }
        return Equals((BoxShadow)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is BoxShadow))
        {
            return false;
        }
        return Equals((BoxShadow)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiply-and-xor hash with 397 inside unchecked, so overflow wraps instead of
            // throwing. On the last line * binds tighter than ^, so the color hash is xored in
            // after the final multiply.
            int hash = flags.GetHashCode() * 397;
            hash = (hash ^ offsetX.GetHashCode()) * 397;
            hash = (hash ^ offsetY.GetHashCode()) * 397;
            hash = (hash ^ blurRadius.GetHashCode()) * 397;
            hash = (hash ^ spreadRadius.GetHashCode()) * 397 ^ color.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// Both operators delegate to the struct overload of Equals, so no boxing takes place.
    /// </summary>
    public static bool operator ==(BoxShadow left, BoxShadow right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(BoxShadow left, BoxShadow right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Rejects any unitless non-zero length, and a negative blur radius. Spread radius may be
    /// negative. An optional part counts as present only when it is not empty, and color is tested
    /// with GetEmptyState.
    /// </summary>
    public static BoxShadow Create(bool inset, CssLength2 offsetX, CssLength2 offsetY, CssLength2 blurRadius, CssLength2 spreadRadius, Argb32Color color)
    {
        if (offsetX.IsUnitlessNonZero())
        {
            throw new ArgumentOutOfRangeException("offsetX", offsetX, "offset-x cannot be a unitless non-zero value");
        }
        if (offsetY.IsUnitlessNonZero())
        {
            throw new ArgumentOutOfRangeException("offsetY", offsetY, "offset-y cannot be a unitless non-zero value");
        }
        if (blurRadius.IsUnitlessNonZero())
        {
            throw new ArgumentOutOfRangeException("blurRadius", blurRadius, "blur-radius cannot be a unitless non-zero value");
        }
        if (spreadRadius.IsUnitlessNonZero())
        {
            throw new ArgumentOutOfRangeException("spreadRadius", spreadRadius, "spread-radius cannot be a unitless non-zero value");
        }
        // The emptiness test comes first, so an empty blur radius is never checked for sign.
        if (!blurRadius.IsEmpty() && blurRadius.IsNegative())
        {
            throw new ArgumentOutOfRangeException("blurRadius", blurRadius, "blur-radius cannot be a negative value");
        }

        byte flags = 0;
        if (inset)
        {
            flags |= InsetFlag;
        }
        if (!blurRadius.IsEmpty())
        {
            flags |= BlurRadiusFlag;
        }
        if (!spreadRadius.IsEmpty())
        {
            flags |= SpreadRadiusFlag;
        }
        if (!color.GetEmptyState())
        {
            flags |= ColorFlag;
        }
        return new BoxShadow(flags, offsetX, offsetY, blurRadius, spreadRadius, color);
    }
}
