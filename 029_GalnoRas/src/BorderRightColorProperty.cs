using System;

/// <summary>
/// The <code>border-right-color</code> property.
/// </summary>
internal sealed class BorderRightColorProperty : CssValueBase, IEquatable<BorderRightColorProperty>
{
    /// <summary>
    /// The name of the property.
    /// </summary>
    public const string Name = "border-right-color";

    /// <summary>
    /// Initializes a new instance of <see cref="BorderRightColorProperty" />.
    /// </summary>
    public BorderRightColorProperty()
    {
    }

    /// <summary>
    /// Keyword states that carry no color are stored as byte codes: 1 for Inherit, 2 for Unset, 3
    /// for Revert.
    /// </summary>
    private BorderRightColorProperty(byte value)
        : base(value)
    {
    }

    /// <summary>
    /// Holds an explicit color value.
    /// </summary>
    private BorderRightColorProperty(CssColor value)
        : base(value)
    {
    }

    /// <summary>
    /// Initial and CurrentColor are built from color values, unlike the byte-coded keyword states
    /// below.
    /// </summary>
    public static readonly BorderRightColorProperty Initial = new BorderRightColorProperty(CssColor.CurrentColor2);

    public static readonly BorderRightColorProperty CurrentColor = new BorderRightColorProperty(CssColor.CurrentColor2);

    public static readonly BorderRightColorProperty Inherit = new BorderRightColorProperty((byte)1);

    public static readonly BorderRightColorProperty Unset = new BorderRightColorProperty((byte)2);

    public static readonly BorderRightColorProperty Revert = new BorderRightColorProperty((byte)3);

    /// <summary>
    /// Gets the property's unprefixed name.
    /// </summary>
    public override string ValueCategory()
    {
        return Name;
    }

    /// <summary>
    /// Determines whether this <see cref="BorderRightColorProperty" /> is equal to another.
    /// </summary>
    /// <param name="other">A <see cref="BorderRightColorProperty" /> to compare.</param>
    /// <returns>The result of the comparison.</returns>
    public bool Equals(BorderRightColorProperty other)
    {
        // Equality is decided by the base helper, so Equals, == and != always agree.
        return AreEqualValues(this, other);
    }

    /// <summary>
    /// Determines whether this <see cref="BorderRightColorProperty" /> is equal to another.
    /// </summary>
    /// <param name="obj">An <see cref="System.Object" /> to compare.</param>
    /// <returns>The result of the comparison.</returns>
    public override bool Equals(object obj)
    {
        return AreEqualObject(this, obj);
    }

    /// <summary>
    /// Serves as a hash function for this object.
    /// </summary>
    /// <returns>A hash code for this object.</returns>
    public override int GetHashCode()
    {
        // The multiplication may overflow; unchecked makes it wrap instead of throwing even in a
        // checked build.
        unchecked
        {
            return 333 * base.GetHashCode();
        }
    }

    /// <summary>
    /// Determines whether the specified instances are equal.
    /// </summary>
    /// <param name="left">The first instance.</param>
    /// <param name="right">The second instance.</param>
    /// <returns>True if instances are equal, otherwise false.</returns>
    public static bool operator ==(BorderRightColorProperty left, BorderRightColorProperty right)
    {
        return AreEqualValues(left, right);
    }

    /// <summary>
    /// Determines whether the specified instances are not equal.
    /// </summary>
    /// <param name="left">The first instance.</param>
    /// <param name="right">The second instance.</param>
    /// <returns>True if instances are not equal, otherwise false.</returns>
    public static bool operator !=(BorderRightColorProperty left, BorderRightColorProperty right)
    {
        return !AreEqualValues(left, right);
    }

    /// <summary>
    /// Creates a <see cref="BorderRightColorProperty" /> instance with the specified value.
    /// </summary>
    /// <param name="value">A value to initialize <see cref="BorderRightColorProperty" /> with.</param>
    /// <returns>The initialized <see cref="BorderRightColorProperty" />.</returns>
    public static BorderRightColorProperty FromValue(CssColor value)
    {
        // Creates a new instance on every call; compare results with == rather than by reference.
        return new BorderRightColorProperty(value);
    }
}
