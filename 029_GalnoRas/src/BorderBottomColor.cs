/// <summary>
/// Represents the border bottom color value.
/// </summary>
/// <seealso cref="System.IEquatable{T}"/>
/// Class is immutable.
internal sealed class BorderBottomColor : CssValueBase, System.IEquatable<BorderBottomColor>
{
    /// <summary>
    /// CSS name.
    /// </summary>
    public const string Name = "border-bottom-color";

    /// <summary>
    /// Initializes a new instance of the <see cref="BorderBottomColor"/> class.
    /// </summary>
    public BorderBottomColor()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BorderBottomColor"/> class.
    /// </summary>
    /// <param name="borderStyle">The numerical value used to identify predefined keyword.</param>
    private BorderBottomColor(
        byte borderStyle)
        : base(borderStyle)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BorderBottomColor"/> class.
    /// </summary>
    /// <param name="color">The color.</param>
    private BorderBottomColor(
        CssColor color)
        : base(color)
    {
    }

    /// <summary>
    /// Value holding <see cref="CssColor.CurrentColor2"/>.
    /// </summary>
    public static readonly BorderBottomColor Initial = new BorderBottomColor(CssColor.CurrentColor2);
    /// <summary>
    /// Value holding <see cref="CssColor.Transparent2"/>.
    /// </summary>
    public static readonly BorderBottomColor Inherited = new BorderBottomColor(CssColor.Transparent2);
    /// <summary>
    /// Predefined keyword value 1.
    /// </summary>
    public static readonly BorderBottomColor Transparent = new BorderBottomColor(1);
    /// <summary>
    /// Predefined keyword value 2.
    /// </summary>
    public static readonly BorderBottomColor CurrentColor = new BorderBottomColor(2);
    /// <summary>
    /// Predefined keyword value 3.
    /// </summary>
    public static readonly BorderBottomColor Custom = new BorderBottomColor(3);

    /// <summary>
    /// Gets CSS name.
    /// </summary>
    public override string ValueCategory
    {
        // Same text as the Name constant.
        get { return "border-bottom-color"; }
    }

    /// <summary>
    /// Determines whether the specified <see cref="BorderBottomColor" />, is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="BorderBottomColor" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="BorderBottomColor" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(BorderBottomColor other)
    {
        // Equals and both operators go through CssValueBase.AreEqualValues, so == and Equals
        // always agree.
        return CssValueBase.AreEqualValues(this, other);
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // Equality with an arbitrary object is decided by CssValueBase.AreEqualObject rather than
        // here.
        return CssValueBase.AreEqualObject(this, obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the product wrap instead of throwing under checked arithmetic; for
            // example, a base hash of 10,000,000 gives 2,220,000,000, which wraps to
            // -2,074,967,296. The factor 222 keeps this type's hashes apart from the base hash.
            return 222 * base.GetHashCode();
        }
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="a">a parameter.</param>
    /// <param name="b">a parameter.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator ==(BorderBottomColor a, BorderBottomColor b)
    {
        return CssValueBase.AreEqualValues(a, b);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="a">a parameter.</param>
    /// <param name="b">a parameter.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator !=(BorderBottomColor a, BorderBottomColor b)
    {
        return !CssValueBase.AreEqualValues(a, b);
    }

    /// <summary>
    /// Creates value from a color.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>
    /// Value with defined color.
    /// </returns>
    public static BorderBottomColor FromValue(CssColor color)
    {
        // The color constructor is private, so this is the only way for callers to build a value
        // from a CssColor; each call returns a new instance.
        return new BorderBottomColor(color);
    }
}
