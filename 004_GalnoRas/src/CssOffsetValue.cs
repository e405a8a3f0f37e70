/*
 * Holds one value of the CSS left property as a byte tag plus a Length: tag 0 is auto, tag 1 means
 * the stored Length is the value, and tags 2, 3 and 4 are inherit, initial and unset. Values come
 * from the four static instances or from FromLength. default(CssOffsetValue) has tag 0 and equals
 * Auto only if default(Length) equals Length.UnitlessZero. SerializeValue turns the tag into text,
 * which ToCssString and WriteCss pass with the property name to HtmlSerializer. Equality and
 * hashing read both fields.
 */
using System;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// CSS "left" property
/// </summary>
internal struct CssOffsetValue : ICssLengthValue, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssOffsetValue>
{
    public const string Name = "left";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length length;

    /// <summary>
    /// Keyword values all store Length.UnitlessZero, so two values with the same tag compare equal
    /// and hash alike.
    /// </summary>
    private CssOffsetValue(byte value)
    {
        this.value = value;
        this.length = Length.UnitlessZero;
    }

    /// <summary>
    /// Tag 1 marks that the stored Length is the value, and only FromLength reaches this
    /// constructor.
    /// </summary>
    private CssOffsetValue(Length length)
    {
        this.value = 1;
        this.length = length;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssOffsetValue Auto = new CssOffsetValue((byte)0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssOffsetValue Inherit = new CssOffsetValue((byte)2);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssOffsetValue Initial = new CssOffsetValue((byte)3);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssOffsetValue Unset = new CssOffsetValue((byte)4);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return false;
    }

    public CssValueKind GetValueKind()
    {
        return CssValueKind.Left;
    }

    public bool IsBuiltInValue() => this.value == 0;

    public bool IsCssWideKeyword() => this.value >= 2 && this.value <= 4;

    /// <summary>
    /// True exactly for tag 1, the case that holds a Length; GetLength uses it as its guard.
    /// </summary>
    public bool IsZero() => this.value == 1;

    /// <summary>
    /// For Auto and the three keywords this throws, so callers should test IsZero first.
    /// </summary>
    public Length GetLength()
    {
        if (!IsZero())
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }

        return this.length;
    }

    public string SerializeValue()
    {
        switch (this.value)
        {
            case 0: return "auto";
            case 1: return this.length.SerializeDefault();
            case 2: return "inherit";
            case 3: return "initial";
            case 4: return "unset";
            default: throw new InvalidOperationException($"Unexpected value '{this.value}' has occurred");
        }
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, SerializeValue(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, SerializeValue(), attributes, writer);
    }

    public bool Equals(CssOffsetValue other)
    {
        return this.value == other.value && this.length == other.length;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Goes through Equals(object), so a null item or any item that is not a CssOffsetValue
        // yields false.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (obj is CssOffsetValue)
        {
            return this.Equals((CssOffsetValue)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // For Inherit the tag hash is 2, giving 794 XOR the Length hash; unchecked lets the
            // multiply wrap instead of throwing in a checked build.
            return (this.value.GetHashCode() * 397) ^ this.length.GetHashCode();
        }
    }

    public static bool operator ==(CssOffsetValue left, CssOffsetValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssOffsetValue left, CssOffsetValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Used for conversion from length value to <see cref="CssOffsetValue"/>.
    /// </summary>
    /// <param name="length">Length value to be used as <see cref="CssOffsetValue"/></param>
    /// <returns>A value, convert from  <paramref name="length"/></returns>
    public static CssOffsetValue FromLength(Length length)
    {
        // Any length whose unit type is UnitlessZero is refused with ArgumentOutOfRangeException,
        // so a tag-1 value never stores a unitless zero.
        if (length.UnitType == LengthUnitType.UnitlessZero)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        return new CssOffsetValue(length);
    }
}
