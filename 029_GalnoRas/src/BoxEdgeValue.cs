using System;

/// <summary>
/// Description of a border side.
/// </summary>
internal struct BoxEdgeValue : IEquatable<BoxEdgeValue>, IIdentifier, IEquatable<IIdentifier>
{
    /// <summary>
    /// Bit layout: 8 is the leading flag, 4 marks the third length, 2 the fourth length and 1 the
    /// color. Non-zero flags are set only by Create.
    /// </summary>
    private readonly byte flags;
    private readonly CssLength2 width;
    private readonly CssLength2 style;
    private readonly CssLength2 topLeftRadius;
    private readonly CssLength2 buttonRightRadius;
    private readonly CssColor color;

    private BoxEdgeValue(byte newFlags, CssLength2 newWidth, CssLength2 newStyle, CssLength2 newTopLeftRadius, CssLength2 newButtonRightRadius, CssColor newColor)
    {
        flags = newFlags;
        width = newWidth;
        style = newStyle;
        topLeftRadius = newTopLeftRadius;
        buttonRightRadius = newButtonRightRadius;
        color = newColor;
    }

    /// <summary>
    /// Gets a value indicating whether the leading flag is set.
    /// </summary>
    public bool HasInheritFlag()
    {
        return (flags & 8) == 8;
    }

    /// <summary>
    /// Gets a value indicating whether <see cref="GetHorizontalEnd" /> is specified.
    /// </summary>
    public bool HasHorizontalEnd()
    {
        return (flags & 4) == 4;
    }

    /// <summary>
    /// Gets a value indicating whether <see cref="GetVerticalEnd" /> is specified.
    /// </summary>
    public bool HasVerticalEnd()
    {
        return (flags & 2) == 2;
    }

    /// <summary>
    /// Gets a value indicating whether <see cref="GetStyle" /> is specified.
    /// </summary>
    public bool HasStyle()
    {
        return (flags & 1) == 1;
    }

    /// <summary>
    /// Gets the first length.
    /// </summary>
    public CssLength2 GetHorizontal()
    {
        return width;
    }

    /// <summary>
    /// Gets the second length.
    /// </summary>
    public CssLength2 GetVertical()
    {
        return style;
    }

    /// <summary>
    /// Gets the third length.
    /// </summary>
    public CssLength2 GetHorizontalEnd()
    {
        // Reading the third length without its bit set throws; call HasHorizontalEnd first.
        if (!HasHorizontalEnd())
        {
            throw new InvalidOperationException(nameof(HasHorizontalEnd));
        }

        return topLeftRadius;
    }

    /// <summary>
    /// Gets the fourth length.
    /// </summary>
    public CssLength2 GetVerticalEnd()
    {
        // Same rule for the fourth length, checked with HasVerticalEnd.
        if (!HasVerticalEnd())
        {
            throw new InvalidOperationException(nameof(HasVerticalEnd));
        }

        return buttonRightRadius;
    }

    /// <summary>
    /// Gets the color.
    /// </summary>
    public CssColor GetStyle()
    {
        // Returns the color field; throws unless a color was given to Create.
        if (!HasStyle())
        {
            throw new InvalidOperationException(nameof(HasStyle));
        }

        return color;
    }

    /// <summary>
    /// Determines whether this instance holds no values.
    /// </summary>
    /// <returns>True if this instance holds no values, otherwise false.</returns>
    public bool IsEmpty()
    {
        return flags == 0 &&
               width.IsEmpty() &&
               style.IsEmpty() &&
               topLeftRadius.IsEmpty() &&
               buttonRightRadius.IsEmpty() &&
               color.IsEmpty();
    }

    /// <summary>
    /// Creates a string representing this instance.
    /// </summary>
    /// <returns>A string representing this instance.</returns>
    public override string ToString()
    {
        // Optional parts are prefixed with "/" and left out when their bit is clear. For example,
        // with the leading flag and only the fourth length set the result is "/" + first + " " +
        // second + "/" + fourth.
        return string.Format(
            "{0}{1} {2}{3}{4}{5}",
            HasInheritFlag() ? "/" : string.Empty,
            width.ToString(),
            style.ToString(),
            HasHorizontalEnd() ? "/" + topLeftRadius.ToString() : string.Empty,
            HasVerticalEnd() ? "/" + buttonRightRadius.ToString() : string.Empty,
            HasStyle() ? "/" + color.ToString() : string.Empty);
    }

    /// <summary>
    /// Determines whether this <see cref="BoxEdgeValue" /> is equal to another.
    /// </summary>
    /// <param name="other">A <see cref="BoxEdgeValue" /> to compare.</param>
    /// <returns>The result of the comparison.</returns>
    public bool Equals(BoxEdgeValue other)
    {
        // All six fields are compared, including lengths and color whose bit is clear.
        return flags == other.flags &&
               width == other.width &&
               style == other.style &&
               topLeftRadius == other.topLeftRadius &&
               buttonRightRadius == other.buttonRightRadius &&
               color == other.color;
    }

    /// <summary>
    /// Determines whether this <see cref="BoxEdgeValue" /> is equal to another.
    /// </summary>
    /// <param name="other">A <see cref="IIdentifier" /> to compare.</param>
    /// <returns>The result of the comparison.</returns>
    public bool Equals(IIdentifier other)
    {
        // Any IIdentifier that is not a boxed BoxEdgeValue compares as not equal.
        var side = other as BoxEdgeValue?;
        if (side == null)
        {
            return false;
        }

        return Equals(side.Value);
    }

    /// <summary>
    /// Determines whether this <see cref="BoxEdgeValue" /> is equal to another.
    /// </summary>
    /// <param name="obj">An <see cref="System.Object" /> to compare.</param>
    /// <returns>The result of the comparison.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        var side = obj as BoxEdgeValue?;
        if (side == null)
        {
            return false;
        }

        return this.Equals(side.Value);
    }

    /// <summary>
    /// Serves as a hash function for this object.
    /// </summary>
    /// <returns>A hash code for this object.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // The 397 multiplier mixes the fields in order; unchecked lets the products wrap on
            // overflow.
            return ((((flags.GetHashCode() * 397 ^ width.GetHashCode()) * 397
                                                  ^ style.GetHashCode()) * 397
                                                 ^ topLeftRadius.GetHashCode()) * 397
                                                ^ buttonRightRadius.GetHashCode()) * 397
                                               ^ color.GetHashCode();
        }
    }

    /// <summary>
    /// Determines whether the specified instances are equal.
    /// </summary>
    /// <param name="left">The first instance.</param>
    /// <param name="right">The second instance.</param>
    /// <returns>True if instances are equal, otherwise false.</returns>
    public static bool operator ==(BoxEdgeValue left, BoxEdgeValue right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether the specified instances are not equal.
    /// </summary>
    /// <param name="left">The first instance.</param>
    /// <param name="right">The second instance.</param>
    /// <returns>True if instances are not equal, otherwise false.</returns>
    public static bool operator !=(BoxEdgeValue left, BoxEdgeValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Creates a new instance of <see cref="BoxEdgeValue" />.
    /// </summary>
    /// <param name="hasInheritFlag">Indicates whether the leading flag is set.</param>
    /// <param name="width">The first length.</param>
    /// <param name="style">The second length.</param>
    /// <param name="topLeftRadius">The third length.</param>
    /// <param name="buttonRightRadius">The fourth length.</param>
    /// <param name="color">The color.</param>
    public static BoxEdgeValue Create(bool hasInheritFlag, CssLength2 width, CssLength2 style, CssLength2 topLeftRadius, CssLength2 buttonRightRadius, CssColor? color)
    {
        // All four lengths must be non-negative; a negative one throws with its parameter name.
        if (width.IsNegative())
        {
            throw new ArgumentOutOfRangeException(nameof(width), width, nameof(width));
        }

        if (style.IsNegative())
        {
            throw new ArgumentOutOfRangeException(nameof(style), style, nameof(style));
        }

        if (topLeftRadius.IsNegative())
        {
            throw new ArgumentOutOfRangeException(nameof(topLeftRadius), topLeftRadius, nameof(topLeftRadius));
        }

        if (buttonRightRadius.IsNegative())
        {
            throw new ArgumentOutOfRangeException(nameof(buttonRightRadius), buttonRightRadius, nameof(buttonRightRadius));
        }

        // The third length may not be a percentage unless it is auto.
        if (!topLeftRadius.IsAuto() && topLeftRadius.IsPercentage())
        {
            throw new ArgumentOutOfRangeException(nameof(topLeftRadius), topLeftRadius, nameof(topLeftRadius));
        }

        byte newFlags = 0;
        if (hasInheritFlag)
        {
            newFlags |= 8;
        }

        // An auto length counts as absent: its bit stays clear while the value is still stored.
        // Example: leading flag, auto third length, a set fourth length and a color give 8 | 2 | 1
        // = 11.
        if (!topLeftRadius.IsAuto())
        {
            newFlags |= 4;
        }

        if (!buttonRightRadius.IsAuto())
        {
            newFlags |= 2;
        }

        if (color.HasValue)
        {
            newFlags |= 1;
        }

        // Without a color, CurrentColor2 is stored, so absent colors always hold the same value
        // for equality and hashing.
        return new BoxEdgeValue(
            newFlags,
            width,
            style,
            topLeftRadius,
            buttonRightRadius,
            color.HasValue ? color.Value : CssColor.CurrentColor2);
    }
}
