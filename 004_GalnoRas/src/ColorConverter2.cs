using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Drawing;

/// <summary>
/// CSS border-color shorthand holding four side colours, or one of three global keywords stored in
/// globalValue instead of per-side values.
/// </summary>
internal sealed class ColorConverter2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<ColorConverter2>
{
    /// <summary>
    /// Gets a name of the property.
    /// </summary>
    public const string Name = "border-color";

    /// <summary>
    /// 0 means the four side fields apply; 1, 2 and 3 are the Inherit, Initial and Unset
    /// singletons, and IsStable relies on these codes being contiguous.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte globalValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderColor top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderColor right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderColor bottom;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderColor left;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorConverter2"/> class
    /// that uses the current color for all borders.
    /// </summary>
    public ColorConverter2()
    {
        // With all sides currentColor and globalValue 0, HashKey is true and Revision writes
        // "currentColor".
        top = BorderColor.CurrentColor;
        right = BorderColor.CurrentColor;
        bottom = BorderColor.CurrentColor;
        left = BorderColor.CurrentColor;
    }

    /// <summary>
    /// Used only for the global-keyword singletons; the side fields keep their defaults and
    /// Revision never reaches them, because the keyword branch returns first.
    /// </summary>
    private ColorConverter2(byte globalValue)
    {
        this.globalValue = globalValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorConverter2"/> class.
    /// </summary>
    /// <param name="top">Top border color.</param>
    /// <param name="right">Right border color.</param>
    /// <param name="bottom">Bottom border color.</param>
    /// <param name="left">Left border color.</param>
    public ColorConverter2(
        BorderColor top,
        BorderColor right,
        BorderColor bottom,
        BorderColor left)
    {
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.left = left;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorConverter2"/> class.
    /// </summary>
    /// <param name="top">Top border color.</param>
    /// <param name="right">Right border color.</param>
    /// <param name="bottom">Bottom border color.</param>
    /// <param name="left">Left border color.</param>
    public ColorConverter2(Argb32Color top, Argb32Color right, Argb32Color bottom, Argb32Color left)
    {
        this.top = BorderColor.FromColor(top);
        this.right = BorderColor.FromColor(right);
        this.bottom = BorderColor.FromColor(bottom);
        this.left = BorderColor.FromColor(left);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorConverter2"/> class.
    /// </summary>
    /// <param name="top">Top border color.</param>
    /// <param name="right">Right border color.</param>
    /// <param name="bottom">Bottom border color.</param>
    /// <param name="left">Left border color.</param>
    public ColorConverter2(
        BorderTopColor top,
        RightColorValue right,
        BorderBottomColor2 bottom,
        BorderLeftColorProperty left)
    {
        // Global keywords exist only at whole-property level through globalValue, so a side
        // carrying one has no place in the four-value form and is rejected.
        if (top.IsStable())
            throw new ArgumentException("Cannot set a global value", nameof(top));

        if (right.IsStable())
            throw new ArgumentException("Cannot set a global value", nameof(right));

        if (bottom.IsStable())
            throw new ArgumentException("Cannot set a global value", nameof(bottom));

        if (left.IsStable())
            throw new ArgumentException("Cannot set a global value", nameof(left));

        this.top = top.GetColorValue();
        this.right = right.GetColorValue();
        this.bottom = bottom.GetColorValue();
        this.left = left.GetColorValue();
    }

    /// <summary>
    /// Gets an object that specifies the use of the current text color
    /// as used for the border color.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColorConverter2 CurrentColor = new ColorConverter2();

    /// <summary>
    /// Gets an object indicating that the value is inherited from the parent property.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColorConverter2 Inherit = new ColorConverter2((byte)1);

    /// <summary>
    /// Gets an object indicating that the property reverts to its initial value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColorConverter2 Initial = new ColorConverter2((byte)2);

    /// <summary>
    /// Gets an object which clears the value to its inherited value if the property is inherited
    /// or to its initial value if not.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColorConverter2 Unset = new ColorConverter2((byte)3);

    /// <summary>
    /// Gets a name of the property.
    /// </summary>
    /// <returns>Returns a name of the property.</returns>
    public string Version()
    {
        return Name;
    }

    /// <summary>
    /// Gets a value indicating whether the property supports global values.
    /// </summary>
    /// <returns>Always <see langword="false"/>.</returns>
    public bool IsDeprecated()
    {
        return false;
    }

    /// <summary>
    /// Gets a property value type.
    /// </summary>
    /// <returns>Returns a value type.</returns>
    public ValueKind Origin()
    {
        return ValueKind.Color;
    }

    /// <summary>
    /// Gets a value indicating whether all borders use the current color.
    /// </summary>
    public bool HashKey()
    {
        // globalValue is tested first so a keyword singleton is never reported as currentColor,
        // whatever its side fields hold.
        return globalValue == 0 && top.IsCurrentColor() && right.IsCurrentColor() && bottom.IsCurrentColor() && left.IsCurrentColor();
    }

    /// <summary>
    /// Gets a value indicating whether the value is one of
    /// <see cref="Inherit"/>, <see cref="Initial"/> or <see cref="Unset"/>.
    /// </summary>
    public bool IsStable()
    {
        // Range test against the singletons' own codes, 1 through 3; a new global keyword needs a
        // code inside this range. For example, 0 gives false and 2 gives true.
        return globalValue >= Inherit.globalValue && globalValue <= Unset.globalValue;
    }

    /// <summary>
    /// Gets a value indicating whether all four border values are empty.
    /// </summary>
    public bool IsEmpty()
    {
        return top.IsEmpty() && right.IsEmpty() && bottom.IsEmpty() && left.IsEmpty();
    }

    /// <summary>
    /// Gets a value indicating whether the property can be written as a single value.
    /// </summary>
    public bool IsSingleValue()
    {
        // These three cases count as a single value without comparing the sides.
        if (HashKey() || IsStable() || IsEmpty())
            return true;

        // Otherwise all four sides must be equal for the one-value form.
        return ValueValidator.AllEqual(new BorderColor[] { top, right, bottom, left });
    }

    /// <summary>
    /// Gets a value of the border top.
    /// </summary>
    public BorderTopColor GetTop()
    {
        return BorderTopColor.FromKeyword(top);
    }

    /// <summary>
    /// Sets a value of the border top.
    /// </summary>
    /// <param name="value">
    /// A value that has been set.
    /// It may not be a global value.
    /// </param>
    public void SetTop(BorderTopColor value)
    {
        // Same rule as the four-side constructor: a global keyword cannot be stored in one side.
        if (value.IsStable())
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-top-color"), nameof(value));

        top = value.GetColorValue();
    }

    /// <summary>
    /// Gets a value of the border right.
    /// </summary>
    public RightColorValue GetRight()
    {
        return RightColorValue.FromColor(right);
    }

    /// <summary>
    /// Sets a value of the border right.
    /// </summary>
    /// <param name="value">
    /// A value that has been set.
    /// It may not be a global value.
    /// </param>
    public void SetRight(RightColorValue value)
    {
        if (value.IsStable())
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-right-color"), nameof(value));

        right = value.GetColorValue();
    }

    /// <summary>
    /// Gets a value of the border bottom.
    /// </summary>
    public BorderBottomColor2 GetBottom()
    {
        return BorderBottomColor2.FromColorKeyword(bottom);
    }

    /// <summary>
    /// Sets a value of the border bottom.
    /// </summary>
    /// <param name="value">
    /// A value that has been set.
    /// It may not be a global value.
    /// </param>
    public void SetBottom(BorderBottomColor2 value)
    {
        if (value.IsStable())
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-bottom-color"), nameof(value));

        bottom = value.GetColorValue();
    }

    /// <summary>
    /// Gets a value of the border left.
    /// </summary>
    public BorderLeftColorProperty GetLeft()
    {
        return BorderLeftColorProperty.FromColorValue(left);
    }

    /// <summary>
    /// Sets a value of the border left.
    /// </summary>
    /// <param name="value">
    /// A value that has been set.
    /// It may not be a global value.
    /// </param>
    public void SetLeft(BorderLeftColorProperty value)
    {
        if (value.IsStable())
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-left-color"), nameof(value));

        left = value.GetColorValue();
    }

    /// <summary>
    /// Gets a string representation of the property value.
    /// </summary>
    /// <returns>Returns a string representation of the property value.</returns>
    public string Revision()
    {
        // Order matters: IsSingleValue is also true for currentColor and the keywords, so testing
        // it first would write top's CSS text instead of the keyword.
        if (HashKey())
            return "currentColor";

        if (IsStable())
        {
            switch (globalValue)
            {
                case 1:
                    return "inherit";
                case 2:
                    return "initial";
                case 3:
                    return "unset";
                default:
                    // Unreachable while IsStable limits globalValue to 1..3; a code added to that
                    // range without a case ends here.
                    throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", globalValue));
            }
        }

        // Equal sides collapse to one value, e.g. four sides of the same colour are written once
        // rather than four times; all-empty sides also write top alone.
        if (IsSingleValue())
            return top.ToCssString();

        // Four values in CSS clockwise order: top, right, bottom, left.
        return string.Format("{0} {1} {2} {3}", top.ToCssString(), right.ToCssString(), bottom.ToCssString(), left.ToCssString());
    }

    /// <summary>
    /// Returns a string that represents the property.
    /// </summary>
    /// <param name="formatting">
    /// An object that has a formatting information for the string.
    /// </param>
    /// <returns>
    /// A string that represents the property.
    /// </returns>
    public string ToString(FormatOptions formatting)
    {
        const string value = Name;
        var valueStr = Revision();

        return CssWriter.WriteProperty(value, valueStr, formatting);
    }

    /// <summary>
    /// Writes a string representation of the property to the <paramref name="writer"/> object.
    /// </summary>
    /// <param name="formatting">An object that has formatting information for the string.</param>
    /// <param name="writer">The object to which a property should be written.</param>
    public void ToString(FormatOptions formatting, TextWriter writer)
    {
        const string value = Name;
        var valueStr = Revision();

        CssWriter.WriteProperty(value, valueStr, formatting, writer);
    }

    /// <summary>
    /// Determines whether the two specified objects are equal.
    /// </summary>
    /// <param name="left">The first object.</param>
    /// <param name="right">The second object.</param>
    /// <returns>
    /// <see langword="true"/> if the objects are equal; otherwise, <see langword="false"/>.
    /// </returns>
    private static bool Equals(ColorConverter2 left, ColorConverter2 right)
    {
        // Same instance, including both null, is equal before any null checks.
        if (ReferenceEquals(left, right))
            return true;

        if (right is null)
            return false;

        if (left is null)
            return false;

        return left.globalValue == right.globalValue &&
            left.top == right.top &&
            left.right == right.right &&
            left.bottom == right.bottom &&
            left.left == right.left;
    }

    /// <summary>
    /// Determines whether the specified object is equal to the <paramref name="other"/> object.
    /// </summary>
    /// <param name="other">
    /// The object to be compared with the <see cref="ColorConverter2"/> object.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the <paramref name="other"/> object; otherwise, <see langword="false"/>.
    /// </returns>
    public bool Equals(ColorConverter2 other)
    {
        return Equals(this, other);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the <paramref name="other"/> object.
    /// </summary>
    /// <param name="other">
    /// The object to compare with the <see cref="IVersionedItem"/> object.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the <paramref name="other"/> object; otherwise, <see langword="false"/>.
    /// </returns>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // other is typed as IVersionedItem, so this resolves to Equals(object); an item that is
        // not a ColorConverter2 compares unequal.
        return Equals(other);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">
    /// The object to compare with the current object.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object; otherwise, <see langword="false"/>.
    /// </returns>
    public override bool Equals(object other)
    {
        if (other is null)
            return false;

        // The as-cast yields null for any other type, which the static Equals treats as unequal.
        return Equals(this, other as ColorConverter2);
    }

    /// <summary>
    /// Determines whether two specified object have the same value.
    /// </summary>
    /// <param name="left">The first object.</param>
    /// <param name="right">The second object.</param>
    /// <returns><see langword="true"/> if left and right are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(ColorConverter2 left, ColorConverter2 right)
    {
        return Equals(left, right);
    }

    /// <summary>
    /// Determines whether two specified object have different values.
    /// </summary>
    /// <param name="left">The first object.</param>
    /// <param name="right">The second object.</param>
    /// <returns><see langword="true"/> if left and right are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(ColorConverter2 left, ColorConverter2 right)
    {
        return !Equals(left, right);
    }

    /// <summary>
    /// Combines specified <see cref="BorderColor"/> values into the <see cref="ColorConverter2"/> value.
    /// </summary>
    /// <param name="value">A value that should be used for field initialization.</param>
    /// <returns>Returns combined value.</returns>
    public static ColorConverter2 Combine(BorderColor value)
    {
        // Goes through the checking constructor, so if any side wrapper reports IsStable the call
        // throws ArgumentException.
        return new ColorConverter2(BorderTopColor.FromKeyword(value), RightColorValue.FromColor(value), BorderBottomColor2.FromColorKeyword(value), BorderLeftColorProperty.FromColorValue(value));
    }

    /// <summary>
    /// Combines specified <see cref="Argb32Color"/> values into the <see cref="ColorConverter2"/> value.
    /// </summary>
    /// <param name="value">A value that should be used for field initialization.</param>
    /// <returns>Returns combined value.</returns>
    public static ColorConverter2 Combine(Argb32Color value)
    {
        // The colour is converted to a BorderColor once per side, four times in all.
        return new ColorConverter2(BorderTopColor.FromKeyword(BorderColor.FromColor(value)), RightColorValue.FromColor(BorderColor.FromColor(value)), BorderBottomColor2.FromColorKeyword(BorderColor.FromColor(value)), BorderLeftColorProperty.FromColorValue(BorderColor.FromColor(value)));
    }
}
